using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Translator;
using SoltaRix.Helpers;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels;
using Stubs.TranslateService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The translator's service, its replies as the pages show and export them, and the new-word
    /// book. The pages, windows, OCR and speech themselves are WPF, native or System.Speech, none of
    /// which runs under Mono.
    /// They run with the start tests, which load other last settings meanwhile.
    /// </summary>
    [Collection(StartCollection.Name)]
    public class TranslatorTests
    {
        public TranslatorTests()
        {
            LanguageHelper.LoadLanguage("en-us");
        }

        [Fact]
        public void Translate_signs_the_query_for_the_set_server_and_returns_its_reply()
        {
            using (TranslateServer server = new TranslateServer(BaiduTranslateSvc.companyAppId, BaiduTranslateSvc.companyAppsecrectKey))
            {
                BaiduTranslateSvc.baseUrl = server.Url;

                string reply = BaiduTranslateSvc.Translate("Hello world", "en", "zh");

                Assert.Equal("你好 世界", BaiduTranslateSvc.GetSimpleContentByJson(reply));
                Assert.Equal("  你好 世界\n", BaiduTranslateSvc.GetAllContentByJson(reply));
            }
        }

        [Fact]
        public void Translate_returns_null_when_the_server_does_not_answer()
        {
            TranslateServer server = new TranslateServer(BaiduTranslateSvc.companyAppId, BaiduTranslateSvc.companyAppsecrectKey);
            BaiduTranslateSvc.baseUrl = server.Url;
            server.Dispose();

            Assert.Null(BaiduTranslateSvc.Translate("hello", "en", "zh"));
        }

        [Fact]
        public void All_content_adds_the_english_dictionary_sections_in_their_fixed_order()
        {
            // The dictionary as the service sends it: a JSON text inside the reply.
            string dict = JsonConvert.SerializeObject(new
            {
                lang = "1",
                word_result = new
                {
                    edict = new { item = new[] { new { tr_group = new[] { new { tr = new[] { "a fruit" }, example = new[] { "an apple a day" }, similar_word = new[] { "start", "art" } } } } } },
                    simple_means = new
                    {
                        exchange = new { word_pl = new[] { "apples" } },
                        symbols = new[] { new { parts = new[] { new { part = "n.", means = new[] { "苹果", "苹果树" } } } } }
                    }
                }
            });
            string reply = JsonConvert.SerializeObject(new { trans_result = new[] { new { src = "apple", dst = "苹果", dict } } });

            string content = BaiduTranslateSvc.GetAllContentByJson(reply);

            // "art" is left out of the synonyms because "start" already holds it.
            Assert.Equal("  苹果\n"
                + "  English meanings:\r\n  1.a fruit\n\n"
                + "  Examples:\r\n  1.an apple a day\n\n"
                + "  Synonyms:\r\n  start;    \n"
                + "  Plural:  apples;    \n"
                + "  n.\n    苹果,  苹果树\n\n", content);
        }

        [Fact]
        public void The_new_word_book_keeps_a_word_added_twice_once()
        {
            string parent = Path.Combine(Path.GetTempPath(), "SoltaRixTests-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(parent, "book");
            NewWordViewModel book = new NewWordViewModel();
            book.NewWordTxtName = "words";
            book.CreateBaseDirectory(folder);
            // Where CreateBaseDirectory puts the book named "words".
            string file = Path.Combine(folder + "\\Translator\\MyNewWord\\", "words.xml");
            string reply = "{\"trans_result\":[{\"src\":\"apple\",\"dst\":\"苹果\"}]}";
            AddToWordTxtEventArg word = new AddToWordTxtEventArg
            {
                SrcContent = "apple",
                TransModel = JsonConvert.DeserializeObject<TransResp>(reply),
                JsonContent = reply
            };

            EventAggregator<AddToWordTxtEventArg>.Instance.Publish(null, word);
            XElement[] words = WaitForWords(file);
            try
            {
                EventAggregator<AddToWordTxtEventArg>.Instance.Publish(null, word);
            }
            catch (Exception)
            {
                // The "already in the book" notice is a WPF window, which Mono cannot open.
            }
            Thread.Sleep(500);

            Assert.Equal(new[] { "apple" }, book.NewWordList.Select(w => w.Word));
            words = WaitForWords(file);
            Assert.Single(words);
            // The word comes first and the path of its saved reply last, as every reader expects.
            Assert.Equal("apple", ((XElement)words[0].FirstNode).Value);
            Assert.Equal(reply, File.ReadAllText(((XElement)words[0].LastNode).Value));
            Directory.Delete(parent, true);
        }

        [Fact]
        public void A_frame_dragged_over_the_fitted_picture_is_cut_out_and_joins_the_marks()
        {
            // A 200x100 picture, black left half and white right half, fitted into a 400x400 view:
            // twice as large, with 100 empty points above and below it.
            string picture = Path.Combine(Path.GetTempPath(), "SoltaRixTests-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bitmap = new Bitmap(200, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.FillRectangle(Brushes.Black, 0, 0, 100, 100);
                graphics.FillRectangle(Brushes.White, 100, 0, 100, 100);
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            }
            List<MRectR> marks = new List<MRectR>();

            // Dragged up and to the left, from (300,250) to (100,150) of the view.
            string part = VideoViewModelService.TakeFigTransPart(picture, SelectWordEnum.Area,
                new System.Windows.Point(300, 250), new System.Windows.Point(100, 150), new System.Windows.Size(400, 400), marks);

            // The picture from (50,25) to (150,75): half black, half white.
            using (Bitmap cut = new Bitmap(part))
            {
                Assert.Equal(new Size(100, 50), cut.Size);
                Assert.True(cut.GetPixel(25, 25).GetBrightness() < 0.2);
                Assert.True(cut.GetPixel(75, 25).GetBrightness() > 0.8);
            }
            MRectR mark = Assert.Single(marks);
            Assert.Equal(new[] { 100f, 50f, 100f, 50f }, new[] { mark.m_fCenterX, mark.m_fCenterY, mark.m_fWidth, mark.m_fHeight });
            File.Delete(part);
            File.Delete(picture);
        }

        /// <summary>
        /// The Word elements of the book file, once a worker has written it.
        /// </summary>
        private static XElement[] WaitForWords(string file)
        {
            for (int i = 0; i < 50; i++)
            {
                if (File.Exists(file))
                {
                    try
                    {
                        using (FileStream stream = File.OpenRead(file))
                        {
                            return XElement.Load(stream).Elements("Word").ToArray();
                        }
                    }
                    catch (Exception)
                    {
                        // Still being written.
                    }
                }
                Thread.Sleep(100);
            }
            return new XElement[0];
        }
    }
}
