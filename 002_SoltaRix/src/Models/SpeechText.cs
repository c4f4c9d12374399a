/*
 * Reads text aloud through a process-wide System.Speech SpeechSynthesizer, with voice selection,
 * pause/resume, cancelling and saving speech to a WAV file. Init must run first; until then every
 * member that touches synth does nothing or returns a default. GetIsInstanlledVoices must also
 * succeed before speaking, because it is the only place isEnabled becomes true, and SpeechByText
 * checks it. While a prompt plays, the progress handler keeps ClipContent as the unspoken rest of
 * the text and publishes the spoken range through EventAggregator. SpeechCliContent replays that
 * rest, and the completion handler clears it unless Stop set isStopCurPromt first.
 */
using SoltaRix.EventHandlers.BookEdit;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Speech.Synthesis;

namespace SoltaRix.Models
{    

    public class SpeechText : IDisposable
    {
        /// <summary>
        /// Starts true; SpeechByText sets it to isReset, each progress event sets it false, and a
        /// completion that was not a Stop sets it true.
        /// </summary>
        private bool isComplated = true;


        /// <summary>
        /// Set by Stop just before cancelling so the completion handler keeps ClipContent for
        /// SpeechCliContent; cleared after every completion.
        /// </summary>
        private bool isStopCurPromt = false;    //是否暂停当前语音

        SpeechSynthesizer synth;

        /// <summary>
        /// The last prompt queued by SpeechByText; Stop cancels only this one.
        /// </summary>
        Prompt CurPromt;


        /// <summary>
        /// Full text of the last SpeechByText call; progress offsets are positions in this string.
        /// </summary>
        string CurContent;
        /// <summary>
        /// Null until the first progress event, then the unspoken remainder; set to "" after a
        /// completion that was not a Stop.
        /// </summary>
        string ClipContent;


        /// <summary>
        /// Created eagerly; the public setter lets callers swap the shared instance.
        /// </summary>
        private static SpeechText instance = new SpeechText();

        public static SpeechText Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        /// <summary>
        /// Becomes true only when GetIsInstanlledVoices finds voice tokens.
        /// </summary>
        private bool isEnabled { get; set; }    //标记是否有文字转语音

        /// <summary>
        /// 语音是否播放完成
        /// </summary>
        public bool IsComplated
        {
            get { return isComplated; }
            set { isComplated = value; }
        }

        /// <summary>
        /// 初始化语音播报器
        /// </summary>
        public void Init()
        {
            synth = new SpeechSynthesizer();            
        }

        /// <summary>
        /// 检查系统中是否安装语音
        /// </summary>
        /// PS:部分精简版的WIN8系统就没有TTS相关的，正常的WIN8是有的,WIN7及以下都有
        /// 这里检测是采用比较注册表的方式来检查
        /// <returns></returns>
        public bool GetIsInstanlledVoices()
        {
            LogHelper.LogInfo("check regedit exexits tts speaker");

            string subKeyName = @"SOFTWARE\Microsoft\Speech";
            RegistryKey userKey = Registry.LocalMachine;
            // Three nested HKLM keys are checked in turn (Speech, Speech\Voices,
            // Speech\Voices\Tokens); any missing key or key without subkeys sets isEnabled false
            // and returns false.
            RegistryKey speechSubKey = userKey.OpenSubKey(subKeyName, false);
            if(null != speechSubKey && speechSubKey.SubKeyCount > 0)
            {
                LogHelper.LogInfo("exits tts speechSubKey");

                subKeyName += @"\Voices";
                RegistryKey voicesSubKey = userKey.OpenSubKey(subKeyName, false);

                if (null != voicesSubKey && voicesSubKey.SubKeyCount > 0)
                {
                    // Each subkey under Tokens is counted as an installed voice, so one is enough
                    // to return true.
                    subKeyName += @"\Tokens";
                    RegistryKey tokenSubKey = userKey.OpenSubKey(subKeyName, false);
                    if (tokenSubKey == null)
                    {
                        isEnabled = false;
                        return false;
                    }

                    else if (tokenSubKey.SubKeyCount > 0)
                    {
                        isEnabled = true;
                        return true;
                    }

                    else
                    {
                        isEnabled = false;
                        return false;
                    }
                }

                else
                {
                    isEnabled = false;
                    return false;
                }
            }
            else
            {
                isEnabled = false;
                return false;
            }

        }

        /// <summary>
        /// 获取系统语音
        /// </summary>
        /// <returns></returns>
        public List<TTSLanguageModel> GetVoices()
        {
            List<TTSLanguageModel> retLst = new List<TTSLanguageModel>();
            try
            {
                // Returns early only when both conditions hold; if isEnabled is true but synth is
                // null, the call below throws and the catch also returns the empty list.
                if (!isEnabled && null == synth)
                {
                    return retLst;
                }

                var lst = synth.GetInstalledVoices();
                if (null != lst && lst.Count > 0)
                {
                    foreach (var item in lst)
                    {
                        TTSLanguageModel model = new TTSLanguageModel()
                        {
                            Id = item.VoiceInfo.Id,
                            Name = item.VoiceInfo.Name,
                            Descrpation = item.VoiceInfo.Description
                        };
                        retLst.Add(model);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError("GetInstalledVoices error:" + e.StackTrace);
                return retLst;
            }
            
            return retLst;
        }

        /// <summary>
        /// 播放选中语音
        /// </summary>
        /// <param name="content">播放内容</param>
        /// <param name="isReset">停止标志</param>
        public void SpeechByText(string content,bool isReset)
        {
            if (isEnabled && null != synth)
            {
                // Removing before adding leaves exactly one subscription of each handler however
                // often this runs, because removing a handler that is not attached does nothing.
                synth.SpeakCompleted -= Synth_SpeakCompleted;
                synth.SpeakProgress -= Synth_SpeakProgress;

                synth.SpeakCompleted += Synth_SpeakCompleted;
                synth.SpeakProgress += Synth_SpeakProgress;

                CurContent = content;
                CurPromt = new Prompt(content);
                // SpeakAsync returns at once and queues the prompt behind any still playing; the
                // earlier prompt is not cancelled.
                synth.SpeakAsync(CurPromt);
                // Progress events set this false again as soon as speech advances.
                IsComplated = isReset;
            }
        }

        /// <summary>
        /// 获取是否可以播放
        /// </summary>
        /// <returns></returns>
        public bool GetIsCanSpeek()
        {
            // Only null is rejected, so after a normal completion ClipContent is "" and this still
            // returns true.
            if (null != synth && null != ClipContent)
            {
                return true;
            }

            return false;
        }
       
        /// <summary>
        /// 播放剩余语音
        /// </summary>
        public void SpeechCliContent()
        {
            if (!string.IsNullOrEmpty(ClipContent))
            {
                // The remainder becomes the new CurContent, so later progress offsets and
                // published ranges count from the start of the remainder.
                SpeechByText(ClipContent,false);
            }
        }

        /// <summary>
        /// 播放进度发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Synth_SpeakProgress(object sender, SpeakProgressEventArgs e)
        {
            IsComplated = false;
            // Example with "Hello world" (length 11): word at 0, count 5 gives 5 ≤ 10, so
            // ClipContent becomes " world"; the last word at 6, count 5 gives 11 > 10, so
            // ClipContent stays " world".
            if (!string.IsNullOrEmpty(CurContent) && !(e.CharacterPosition + e.CharacterCount > CurContent.Length - 1))
            {
                ClipContent = CurContent.Substring(e.CharacterPosition + e.CharacterCount);
            }
            // Sender is null; subscribers get the current word's start and length within
            // CurContent.
            EventAggregator<TTSSelectedTextChangedArg>.Instance.Publish(null, new TTSSelectedTextChangedArg() { Start = e.CharacterPosition, Len = e.CharacterCount });
        }

        /// <summary>
        /// 播放完成回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Synth_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            // SpeakCompleted also fires for cancelled prompts, so the flag separates a Stop from a
            // normal end.
            if (!isStopCurPromt)
            {
                IsComplated = true;
                ClipContent = "";
            }
                
            isStopCurPromt = false;
            // Published for every completion, cancelled or not, with null sender and null
            // argument.
            EventAggregator<TTSSpeakerComplatedEventArg>.Instance.Publish(null, null);
        }

        /// <summary>
        /// 获取是否暂停中
        /// </summary>
        /// <returns></returns>
        public bool GetIsPause()
        {
            if(null == synth)            
                return false;
            
            // Ready also counts, so this returns true when idle as well as when paused, and false
            // only while speaking.
            if (synth.State == SynthesizerState.Paused || synth.State == SynthesizerState.Ready)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置发音语言
        /// </summary>
        /// <param name="item"></param>
        public void SetVoice(string item)
        {
            // item is a voice name, such as a Name from GetVoices; System.Speech throws if no
            // installed voice has that name.
            if (null != synth)
                synth.SelectVoice(item);
        }

        /// <summary>
        /// 获取语言名称
        /// </summary>
        /// <returns></returns>
        public string GetLanguageName()
        {
            if (null != synth)
                return synth.Voice.Name;
            return "";
        }

        /// <summary>
        /// 设置播放速度
        /// </summary>
        /// <param name="rate"></param>
        public void SetRate(int rate)
        {
            // System.Speech accepts -10 to 10 and throws outside that range.
            if (null != synth)
                synth.Rate = rate;
        }

        /// <summary>
        /// 设置播放音量
        /// </summary>
        /// <param name="volume"></param>
        public void SetVolume(int volume)
        {
            // System.Speech accepts 0 to 100 and throws outside that range.
            if (null != synth)
                synth.Volume = volume;
        }

        /// <summary>
        ///  暂停播放
        /// </summary>
        public void Pause()
        {
            if (null != synth)            
                synth.Pause();
        }

        /// <summary>
        /// 恢复播放
        /// </summary>
        public void Resume()
        {
            if (null != synth)
                synth.Resume();
        }

        /// <summary>
        /// 取消当前播放内容
        /// </summary>
        public void Stop()
        {        
            // Only acts while the current prompt is unfinished; the flag is set before cancelling
            // so the completion handler sees it.
            if (null != CurPromt && null != synth && !CurPromt.IsCompleted)
            {
                isStopCurPromt = true;
                synth.SpeakAsyncCancel(CurPromt);
            }            
        }

        /// <summary>
        /// 取消所有播放内容
        /// </summary>
        public void StopAll()
        {
            if (null != synth)
            {
                // Leaves isStopCurPromt false, so the completion handler clears ClipContent and
                // marks playback complete.
                synth.SpeakAsyncCancelAll();
            }
        }

        public void SaveToWav(string content,string path,int nSpeek,int nVolume,string item)
        {
            try
            {
                if (null == synth)
                    return;


                // A paused synthesizer is replaced. The new one starts with default rate and voice
                // and has no progress or completion handlers until SpeechByText attaches them
                // again.
                if (synth.State == SynthesizerState.Paused)
                {
                    synth.SpeakAsyncCancelAll();
                    synth.Dispose();
                    synth = new SpeechSynthesizer();
                }

                synth.Volume = nVolume;
                synth.SelectVoice(item);

                using (FileStream stream = File.Open(path, System.IO.FileMode.OpenOrCreate))
                {
                    // Speak blocks until all the audio is written to the stream; output goes back
                    // to the default device before the stream is disposed, so later speech is
                    // audible again.
                    synth.SetOutputToWaveStream(stream);
                    synth.Speak(content);
                    synth.SetOutputToDefaultAudioDevice();
                }
            }
            catch (Exception e){
                // Errors are only logged; the caller gets no sign that saving failed.
                LogHelper.LogError("SetOutputToWaveStream error:" + e.StackTrace);
            }
        }

        public void Dispose()
        {
            if (null != synth)
            {
                // Queued speech is cancelled before the synthesizer is disposed.
                synth.SpeakAsyncCancelAll();
                synth.Dispose();
            }
        }

    }
}
