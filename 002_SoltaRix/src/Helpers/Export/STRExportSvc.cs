/*
 * Exports a batch of images as renamed JPG files, as Excel or text reports built from recognised
 * fields, or as both, into the current navigation folder. Export stores the batch settings (ticket
 * name, template id, category, name format, recognise-first flag) in the singleton's properties
 * and passes the paths to the base class's ExportJPG. The OutputImage override walks the list and
 * reads those settings. For each image it calls GetRecogColletion to get field dictionaries, names
 * the output from those fields and feeds each dictionary to AppendExcelFile or AppendTextFile.
 * Recognition runs through the local SDK wrapper (GetResByLocal), or through the ID-card recognise
 * service for template ids 1000 and 1001. GetResBySvc returns the same list-of-dictionaries shape
 * from an HTTP upload, and the PDF helpers move a finished PDF into place and publish folder add
 * and delete events.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// Holds per-export state in instance properties, so one export's settings stay in place until
    /// the next Export call overwrites them. Code that reaches the object through Instance and code
    /// that uses this both work on the same singleton.
    /// </summary>
    public class STRExportSvc : BaseExport
    {
        #region Properties

        /// <summary>
        /// Created once when the type is first used. Internal calls such as Instance.GetIDName go
        /// through this same object.
        /// </summary>
        private static STRExportSvc instance = new STRExportSvc();

        public static STRExportSvc Instance
        {
            get { return instance; }
        }

        public bool Key_STR_CloudRecogTeach { get; set; }

        /// <summary>
        /// Used as the middle part of report file names. AppendTextFile and AppendExcelFile may
        /// replace it with a recognised type name, and the replacement then stays for the following
        /// images of the batch.
        /// </summary>
        private string TicketName { get; set; }

        /// <summary>
        /// Selects the recognition route in GetRecogColletion (1000 and 1001 go to the ID-card
        /// service) and the field set in CreatePreFileNameByDetail (3, 0 or other). A value of 0
        /// also forces report names to use the recognised type.
        /// </summary>
        private int TemplateId { get; set; }

        /// <summary>
        /// The category name becomes the first part of every report file name. Indentification
        /// keeps TicketName fixed in the Append methods.
        /// </summary>
        private TicketGategoryEnum TicketGategory { get; set; }

        /// <summary>
        /// Chooses the JPG naming branch in OutputImage. CreateRecogFileName reads
        /// serviceModel.OutputInfo.NameFormat instead.
        /// </summary>
        private NameFormatEnum CurentNameformat { get; set; }

        /// <summary>
        /// When false, OutputImage skips recognition in the image branch, so the collection stays
        /// empty and recognition-based names fall back to defaults.
        /// </summary>
        private bool IsExportImageByRecog { get; set; }

        public string AuthCode { get; set; } = "";
        #endregion

        #region Method

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars reports with an underscore
        /// and keeps the length the same. For example, "a/b:c" becomes "a_b_c" on Windows. Null or
        /// empty input is returned unchanged.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            var builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // The linear IndexOf over the small invalid-character array is done once per input
                // character.
                builder.Append(Array.IndexOf(invalidChars, c) >= 0 ? '_' : c);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads the file into a byte array for upload. The image is decoded, copied into a new
        /// Bitmap and saved again in the source's RawFormat, so the bytes are a re-encoded image in
        /// the original format rather than the raw file bytes.
        /// </summary>
        private byte[] imageToByteArray(string FilePath)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The second argument turns off embedded colour management on load. The using
                // block disposes the image, which releases the lock Image.FromFile holds on the
                // file.
                using (var NonShuaiImage = System.Drawing.Image.FromFile(FilePath, false))
                {
                    using (var Nonshuai = new System.Drawing.Bitmap(NonShuaiImage))
                    {
                        // Saving the copy with the source's RawFormat keeps the original format,
                        // for example a JPEG stays a JPEG.
                        Nonshuai.Save(memoryStream, NonShuaiImage.RawFormat);
                    }
                }
                return memoryStream.ToArray();
            }

        }

        /// <summary>
        /// 通过字符串获取识别类型ID
        /// </summary>
        /// <param name="strLayoutName"></param>
        /// <returns></returns>
        private static int GetIdTypeByStr(string strLayoutName)
        {
            // Checks run in the order written and the first substring found wins, so a name
            // containing several known markers maps to the earliest one. For example, a layout
            // name containing "火车票" returns 3. A name with none of the markers returns 0.
            if (strLayoutName.Contains("增值税专用发票"))
            {
                return 1;
            }
            else if (strLayoutName.Contains("增值税普通发票"))
            {
                return 2;
            }
            else if (strLayoutName.Contains("火车票"))
            {
                return 3;
            }
            else if (strLayoutName.Contains("机动车销售统一发票"))
            {
                return 4;
            }
            else if (strLayoutName.Contains("恒大电子汇票"))
            {
                return 5;
            }
            else if (strLayoutName.Contains("增值税电子发票"))
            {
                return 6;
            }
            else if (strLayoutName.Contains("人民币冠字号识别"))
            {
                return 7;
            }
            else if (strLayoutName.Contains("港澳通行证"))
            {
                return 12;
            }
            else if (strLayoutName.Contains("身份证"))
            {
                return 1000;
            }
            else if (strLayoutName.Contains("护照"))
            {
                return 1001;
            }
            else if (strLayoutName.Contains("新模板"))
            {
                return 1002;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 通过本地获取识别结果
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="type"></param>
        /// <param name="errorCode"></param>
        /// <param name="returnType"></param>
        /// <returns></returns>
        public List<Dictionary<string, string>> GetResByLocal(string imagePath, int type, ref STRUploadImgError errorCode, ref int returnType)
        {
            // Always returns a list. On success it holds the single dictionary parsed from the
            // SDK's JSON and returnType is set from the layout name. On any exception the list is
            // empty, errorCode becomes Mismatching and returnType keeps the caller's value.
            List<Dictionary<string, string>> resultList = new List<Dictionary<string, string>>();
            try
            {
                // Both builders start pre-filled with NUL characters, 256 for the layout name and
                // 10,240 for the JSON. They are read back after the SDK call as its two outputs.
                string ress = new string('\0', 256);
                var layoutName = new System.Text.StringBuilder(ress);

                string result = new string('\0', 1024*10);
                var result_json = new System.Text.StringBuilder(result);

                LogHelper.LogInfo("clrTest_path_1 begin");

                STRSDKHelper.clrTest_path_1(imagePath, type, layoutName, result_json);

                LogHelper.LogInfo(result_json.ToString());

                resultList.Add(JsonConvert.DeserializeObject<Dictionary<string, string>>(result_json.ToString()));

                // Set only after the JSON has parsed. An exception in deserialisation leaves the
                // caller's returnType unchanged.
                returnType = GetIdTypeByStr(layoutName.ToString());
            }
            catch (Exception e)
            {
                LogHelper.LogError(e.Message + "\r\n" + e.StackTrace);
                errorCode = STRUploadImgError.Mismatching;
            }
            return resultList;
        }

        /// <summary>
        /// 通过服务器获取
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="type"></param>
        /// <param name="errorCode"></param>
        /// <param name="returnType"></param>
        /// <returns></returns>
        public List<Dictionary<string, string>> GetResBySvc(string imagePath, int type, ref STRUploadImgError errorCode, ref int returnType)
        {
            // Returns an empty list with errorCode untouched when no upload URL is configured.
            // Otherwise errorCode is NetDisConnected when the connectivity check fails, and
            // Mismatching when the reply's str is not "success". On success the reply's result
            // array yields one dictionary per element.
            List<Dictionary<string, string>> resultList = new List<Dictionary<string, string>>();
            string strReqContent = "";

            if (string.IsNullOrEmpty(App.SoftwareModel.STRUploadUrl))
                return resultList;

            #region 通过服务器获取
            // The connectivity check comes before any image bytes are read, so an offline machine
            // never loads the file.
            if (UpdateService.Instance.CheckInternetConnection())
            {
                try
                {
                    strReqContent = UpdateService.Instance.STRUploadImage(App.SoftwareModel.STRUploadUrl, imageToByteArray(imagePath), "STR", type, null);
                    StrProcessImageResp strProcessImageObj = JsonConvert.DeserializeObject<StrProcessImageResp>(strReqContent);
                    if (strProcessImageObj.str.Equals("success"))
                    {
                        // The server reports the recognised type as a string. A non-numeric value
                        // throws, and the catch below turns that into Mismatching because a reply
                        // was received.
                        returnType = int.Parse(strProcessImageObj.type);
                        JArray resArray = (JArray)JsonConvert.DeserializeObject(strProcessImageObj.result.ToString());
                        Dictionary<string, string> result = new Dictionary<string, string>();
                        if (resArray != null)
                        {
                            for (int i = 0; i < resArray.Count(); i++)
                            {
                                result = JsonConvert.DeserializeObject<Dictionary<string, string>>(resArray[i].ToString());
                                resultList.Add(result);
                            }
                        }
                        else
                        {
                            errorCode = STRUploadImgError.Mismatching;
                        }
                        errorCode = STRUploadImgError.None;
                    }
                    else
                    {
                        errorCode = STRUploadImgError.Mismatching;
                    }
                }
                catch (Exception ex)
                {
                    // An empty strReqContent means the exception came before any reply arrived, so
                    // it is counted as a network error. Any failure after a reply, including
                    // parsing, counts as Mismatching.
                    if (string.IsNullOrEmpty(strReqContent))
                    {
                        LogHelper.LogError(ex.StackTrace);
                        errorCode = STRUploadImgError.AnotherNetError;
                    }
                    else
                    {
                        errorCode = STRUploadImgError.Mismatching;
                    }
                }
            }
            else
            {
                errorCode = STRUploadImgError.NetDisConnected;
            }

            return resultList;
            #endregion
        }

        /// <summary>
        /// Export
        /// </summary>
        public bool Export(List<string> srcPathList,
                           ServiceModel serviceModel,
                           VideoManagerViewModel videoManagerViewModel,
                           string name,
                           int templateId,
                           TicketGategoryEnum ticketGategory,
                           NameFormatEnum nameFormat,
                           bool isNeedRecogFirst)
        {
            // Resets the base export state first, then stores the settings that OutputImage, the
            // Append methods and CreatePreFileNameByDetail read later. The return value is always
            // true, whatever happens during the export.
            BeforeExport();
            TicketName = name;
            TemplateId = templateId;
            TicketGategory = ticketGategory;
            CurentNameformat = nameFormat;
            IsExportImageByRecog = isNeedRecogFirst;

            ExportJPG(srcPathList, serviceModel, videoManagerViewModel, false, false, true);

            return true;
        }

        /// <summary>
        /// Handles three cases. The first is image output other than TIF, which produces one JPG
        /// per source plus optional Excel or text rows. The second and third are pure Excel or pure
        /// text reports. In the report branches the first image whose recognition fails ends the
        /// whole method, and later files are not processed.
        /// </summary>
        protected override void OutputImage(List<string> srcPathList, ServiceModel serviceModel, IProcessWindowFactory processWindowFactory)
        {
            bool isNormal = false;
            #region 先识别,再作为图片导出
            // Shows "0 / n" before the loop, but only in recognise-first mode. The per-image
            // progress updates further down run in every image export.
            if (IsExportImageByRecog)
            {
                //调用线程显示进度条
                Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    //界面显示的值在这里控制
                    processWindowFactory.UpdatePageText(string.Format("{0} / {1}", 0, srcPathList.Count()));
                }));
            }

            // TIF image output falls through to the report branches. TIF is neither Excel nor
            // Text, so nothing is produced here for it.
            if (serviceModel.IsImage && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.TIF)
            {
                for (int i = 0; i < srcPathList.Count(); ++i)
                {
                    try
                    {
                        string imagePath = srcPathList[i];

                        List<Dictionary<string, string>> RecogColletion = new List<Dictionary<string, string>>();
                        // Stays -1 when recognition is skipped or the ID-card route is taken,
                        // because only GetResByLocal writes returnType.
                        int svcReturnType = -1;
                        // The boolean result is ignored here. A failed recognition still produces
                        // the JPG, and the empty collection gives default or empty names.
                        if (IsExportImageByRecog)
                            GetRecogColletion(imagePath, serviceModel, TemplateId, ref isNormal, ref RecogColletion, ref svcReturnType);

                        //创建图片前缀名称并生成待保存文件地址
                        string fName = "";
                        string fPath = "";
                        string fNewName = "";
                        // ID-based names are joined straight onto the folder, and the clash check
                        // below makes them unique. Detail names go through CreateFileFullPath with
                        // Number formatting, which adds a sequence to the detail prefix. DateTime
                        // and Number use the user's prefix.
                        switch (CurentNameformat)
                        {
                            case NameFormatEnum.IDCardName:
                                // Only the first recognised dictionary supplies the name, even
                                // when several were returned.
                                fName = ToFileNamePart(Instance.GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, RecogColletion.FirstOrDefault()));
                                fPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, fName + ".jpg");
                                break;
                            case NameFormatEnum.IDCardSN:
                                fName = ToFileNamePart(Instance.GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, RecogColletion.FirstOrDefault()));
                                fPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, fName + ".jpg");
                                break;
                            case NameFormatEnum.DateNumberDetail:
                                // With no recognition result this yields the prefix
                                // "IMG_DetailUnknown".
                                fName = ToFileNamePart(CreatePreFileNameByDetail(RecogColletion.FirstOrDefault(), this.TicketGategory, this.TemplateId));
                                fPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath,
                                                                      fName,
                                                                      NameFormatEnum.Number,
                                                                      OutputFormatEnum.JPG,
                                                                      "jpg", false);
                                break;
                            case NameFormatEnum.DateTime:
                                fName = serviceModel.OutputInfo.Prefix;
                                fPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath,
                                                                      fName,
                                                                      NameFormatEnum.DateTime,
                                                                      OutputFormatEnum.JPG,
                                                                      "jpg", false);
                                break;
                            case NameFormatEnum.Number:
                                fName = serviceModel.OutputInfo.Prefix;
                                fPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath,
                                                                      fName,
                                                                      NameFormatEnum.Number,
                                                                      OutputFormatEnum.JPG,
                                                                      "jpg", false);
                                break;
                        }
                        // Gives a non-clashing path when fPath already exists, so repeated names
                        // such as two cards with the same holder do not overwrite each other.
                        fNewName = PathHelper.CreateNewNameIsExistSameFileName(fPath);

                        //创建jpg类型图片
                        ImageProcessHelper.ConvertImage(imagePath, fNewName, 75);
                        // Adds the new file to the folder view before any report rows are written
                        // for it.
                        AddFolder(fNewName, true);

                        // Each row records the converted JPG's path, not the source path, so the
                        // report points at the exported files.
                        if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                        {
                            foreach (var collection in RecogColletion)
                            {
                                AppendExcelFile(serviceModel, collection, svcReturnType, fNewName);
                            }
                        }
                        else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
                        {
                            foreach (var collection in RecogColletion)
                            {
                                AppendTextFile(serviceModel, collection, svcReturnType, fNewName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing image is logged and skipped, and continue also skips that
                        // image's progress update. The loop goes on with the next file.
                        LogHelper.LogError(ex);
                        continue;
                    }

                    //更新进度条
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                    {
                        // Progress is i/(n-1)*100, so the last file reaches 100. For example, with
                        // 4 files the values are 0, 33.3, 66.7 and 100.
                        processWindowFactory.UpdaetProcessValue(((double)i / ((double)srcPathList.Count() - 1)) * 100);
                        processWindowFactory.UpdatePageText(string.Format("{0} / {1}", i + 1, srcPathList.Count()));
                    }));
                }
            }
            #endregion

            #region 先识别,在导出简报
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
            {
                // The list is declared once outside the loop and replaced by each successful
                // recognition. The report rows reference the original source image path.
                List<Dictionary<string, string>> RecogColletion = new List<Dictionary<string, string>>();
                for (int i = 0; i < srcPathList.Count(); ++i)
                {
                    string imagePath = srcPathList[i];
                    int returnType = -1;
                    // A false result means recognition failed and a warning dialog has already
                    // been shown, so the method returns and abandons the rest of the batch.
                    bool bl = GetRecogColletion(imagePath, serviceModel, TemplateId, ref isNormal, ref RecogColletion, ref returnType);
                    if (bl)
                    {
                        //识别数据流程
                        foreach (var collection in RecogColletion)
                        {
                            AppendExcelFile(serviceModel, collection, returnType, imagePath);
                        }
                    }
                    else
                        return;
                }
            }
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text)
            {
                // Same flow as the Excel branch, but each dictionary is appended to the text
                // report instead.
                List<Dictionary<string, string>> RecogColletion = new List<Dictionary<string, string>>();
                for (int i = 0; i < srcPathList.Count(); ++i)
                {
                    string imagePath = srcPathList[i];
                    int returnType = -1;
                    bool bl = GetRecogColletion(imagePath, serviceModel, TemplateId, ref isNormal, ref RecogColletion, ref returnType);
                    if (bl)
                    {
                        //识别数据流程
                        foreach (var collection in RecogColletion)
                        {
                            AppendTextFile(serviceModel, collection, returnType, imagePath);
                        }
                    }
                    else
                        return;
                }
            }
            #endregion
        }


        /// <summary>
        /// 生成识别结果名称
        /// </summary>
        /// <param name="i"></param>
        /// <param name="serviceModel"></param>
        /// <param name="collection"></param>
        /// <param name="ticketType"></param>
        /// <param name="ticketGategory"></param>
        /// <param name="isImage"></param>
        /// <returns></returns>
        public string CreateRecogFileName(int i, ServiceModel serviceModel, Dictionary<string, string> collection, TicketTypeEnum ticketType, TicketGategoryEnum ticketGategory, bool isImage = false)
        {
            // Builds the output path for one recognised record from
            // serviceModel.OutputInfo.NameFormat, with the extension coming from the IoC-resolved
            // IFileExtension for the output format. Unlike OutputImage's JPG naming, the
            // DateNumberDetail case here joins the name straight onto the folder without a
            // sequence number or clash check. A name format not listed returns an empty string.
            string fPath = "";
            IFileExtension fileExtension = IocContainer.Resolve<IFileExtension>();
            string ext = fileExtension.GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, isImage);

            switch (serviceModel.OutputInfo.NameFormat)
            {
                case NameFormatEnum.IDCardName:
                    {
                        string fName = ToFileNamePart(Instance.GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, collection));
                        fPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, fName + "." + ext);
                    }
                    break;
                case NameFormatEnum.IDCardSN:
                    {
                        string fName = ToFileNamePart(Instance.GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, collection));
                        fPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, fName + "." + ext);
                    }
                    break;
                case NameFormatEnum.DateTime:
                    {
                        string fName = serviceModel.OutputInfo.Prefix;
                        fPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath,
                                                              fName,
                                                              NameFormatEnum.DateTime,
                                                              serviceModel.OutputInfo.OutputFormat, ext, false);
                    }
                    break;
                case NameFormatEnum.DateNumberDetail:
                    {
                        string fName = ToFileNamePart(CreatePreFileNameByDetail(collection, ticketGategory, TemplateId));
                        fPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, fName + "." + ext);
                    }
                    break;
                case NameFormatEnum.Number:
                    {
                        string fName = serviceModel.OutputInfo.Prefix;
                        fPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath,
                                                              fName,
                                                              NameFormatEnum.Number,
                                                              serviceModel.OutputInfo.OutputFormat, ext, false);
                    }
                    break;
            }
            return fPath;
        }

        /// <summary>
        /// 根据识别结果生成详细名称
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="ticketGategory"></param>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public string CreatePreFileNameByDetail(Dictionary<string, string> collection, TicketGategoryEnum ticketGategory, int templateId)
        {
            //默认前缀
            string fName = "IMG_";

            //生成文件名
            if (collection == null || collection.Count <= 0)
            {
                // A null or empty collection gives "IMG_DetailUnknown" whatever the category.
                fName += "DetailUnknown";
                return fName;
            }

            // Only the Receipt category adds fields. Other categories return just "IMG_".
            if (ticketGategory == TicketGategoryEnum.Receipt)
            {
                // Every template except 3 uses the invoice fields, each followed by "_" except the
                // last. For example, with template 5 and only the key 发票号码 set to "123", the name
                // is "IMG_123_".
                if (templateId != 3)
                {
                    if (collection.ContainsKey("开票日期"))
                        fName += collection["开票日期"] + "_";

                    if (collection.ContainsKey("发票号码"))
                        fName += collection["发票号码"] + "_";

                    if (collection.ContainsKey("购买方名称"))
                        fName += collection["购买方名称"] + "_";

                    if (collection.ContainsKey("税额合计"))
                        fName += collection["税额合计"] + "_";

                    if (collection.ContainsKey("税价合计"))
                        fName += collection["税价合计"];
                }

                // Template 0 runs both field groups, so a result can contribute invoice and train
                // fields in sequence. Template 3 uses only the train fields.
                if (templateId == 3 || templateId == 0)
                {
                    if (collection.ContainsKey("出发日期"))
                        fName += collection["出发日期"] + "_";

                    if (collection.ContainsKey("车次号"))
                        fName += collection["车次号"] + "_";

                    if (collection.ContainsKey("乘客姓名"))
                        fName += collection["乘客姓名"] + "_";

                    if (collection.ContainsKey("始发站"))
                        fName += collection["始发站"] + "_";

                    if (collection.ContainsKey("到达站"))
                        fName += collection["到达站"] + "_";

                    if (collection.ContainsKey("票价"))
                        fName += collection["票价"] + "_";
                }
            }
            return fName;
        }

        /// <summary>
        /// 写Txt简报
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="collection"></param>
        /// <param name="svcReturnType"></param>
        /// <param name="imagePath"></param>
        public void AppendTextFile(ServiceModel serviceModel, Dictionary<string, string> collection, int svcReturnType, string imagePath)
        {
            // Empty or null results write nothing.
            if (collection == null || collection.Count <= 0)
                return;
            // For non-identification categories, a result counts as typed only when TemplateId is
            // non-zero and the returned type is positive. Otherwise TicketName becomes the
            // TicketTypeEnum name of svcReturnType, or its digits if no enum member has that
            // value. The file name is then built from that TicketName.
            string destPath;
            if (TicketGategory == TicketGategoryEnum.Indentification)
            {
                destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
            }
            else
            {
                if (TemplateId != 0 && svcReturnType > 0)
                {
                    destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                    GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
                }
                else
                {
                    TicketName = ((TicketTypeEnum)svcReturnType).ToString();
                    destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                    GetIdentifyName(OutputFormatEnum.Text_JPG, TicketName, TicketGategory, collection));
                }

            }

            // CreateText is called for every record, unlike the Excel path, which creates its file
            // only when it is missing. The row itself is added by AppendData.
            IDCardRecogniseService.CreateText(destPath);
            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(destPath, imagePath, serviceModel.OutputInfo.OutputFormat,
                                                                              collection, true);
            AddFolder(destPath, true);
        }

        /// <summary>
        /// 写Excel简报
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="collection"></param>
        /// <param name="svcReturnType"></param>
        /// <param name="imagePath"></param>
        public void AppendExcelFile(ServiceModel serviceModel, Dictionary<string, string> collection, int svcReturnType, string imagePath)
        {
            // Mirrors AppendTextFile, but targets an .xls name built with Excel_JPG.
            if (collection == null || collection.Count <= 0)
                return;

            string destPath;
            if (TicketGategory == TicketGategoryEnum.Indentification)
            {
                destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
            }
            else
            {
                if (TemplateId != 0 && svcReturnType > 0)
                {
                    destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                    GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
                }
                else
                {
                    TicketName = ((TicketTypeEnum)svcReturnType).ToString();
                    destPath = Path.Combine(serviceModel.CurrentNavigationFolderPath,
                    GetIdentifyName(OutputFormatEnum.Excel_JPG, TicketName, TicketGategory, collection));
                }
            }
            // The workbook is created with an empty header dictionary only on first use. Later
            // records in the same category, ticket name and field count append to that same file.
            if (!File.Exists(destPath))
            {
                IDCardRecogniseService.CreateExcel(destPath, new Dictionary<string, string>());
            }
            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(destPath, imagePath, serviceModel.OutputInfo.OutputFormat,
                                                                              collection, true);
            AddFolder(destPath, true);
        }

        /// <summary>
        /// 获取统计简报的名称
        /// </summary>
        /// <param name="outputFormatEnum"></param>
        /// <param name="ticketName"></param>
        /// <param name="ticketGategory"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public string GetIdentifyName(OutputFormatEnum outputFormatEnum, string ticketName, TicketGategoryEnum ticketGategory, Dictionary<string, string> collection)
        {
            // Groups report rows into files by category, ticket name and field count, so results
            // with different numbers of fields go to different files. For example, Receipt with
            // ticket name "X" and 5 fields in Excel format gives "Receipt_X_5Model_List.xls".
            // Formats other than the four report formats return an empty string.
            string fileName;
            if (outputFormatEnum == OutputFormatEnum.Excel || outputFormatEnum == OutputFormatEnum.Excel_JPG)
            {
                string ex = string.Empty;
                if (collection != null)
                {
                    ex = ticketGategory.ToString() + "_" + ticketName + "_" + collection.Count.ToString() + "Model" + "_List.xls";
                }
                else
                {
                    ex = ticketGategory.ToString() + "_" + ticketName + "_" + "List.xls";
                }
                fileName = ex;
                return fileName;
            }
            else if (outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                string ex = string.Empty;
                if (collection != null)
                {
                    ex = ticketGategory.ToString() + "_" + ticketName + "_" + collection.Count.ToString() + "Model" + "_List.txt";
                }
                else
                {
                    ex = ticketGategory.ToString() + "_" + ticketName + "_" + "List.txt";
                }
                fileName = ex;
                return fileName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取证件号
        /// </summary>
        /// <param name="iDCardTypeMode"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public string GetIDNumber(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            // Only the DLC, IDCARD and PCN modes read a number, each from a fixed key. All other
            // modes, and a missing key, return an empty string.
            string iDNumber = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    if (collection.Keys.Contains("身份证号码"))
                    {
                        return collection.First(s => s.Key == "身份证号码").Value;
                    }
                    return iDNumber;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("身份证号码"))
                    {
                        return collection.First(s => s.Key == "身份证号码").Value;
                    }
                    return iDNumber;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Contains("证件号码"))
                    {
                        return collection.First(s => s.Key == "证件号码").Value;
                    }
                    return iDNumber;
                case IDCardTypeEnum.VAT:
                    return iDNumber;
                case IDCardTypeEnum.VLC:
                    return iDNumber;
                case IDCardTypeEnum.None:
                    return iDNumber;
                default:
                    return iDNumber;
            }
        }

        /// <summary>
        /// 获取姓名
        /// </summary>
        /// <param name="iDCardTypeMode"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public string GetIDName(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            // DLC and IDCARD read one fixed name key. PCN joins the value of the first key
            // containing 姓 with the first key containing 名, in dictionary enumeration order, so
            // values "A" and "B" give "AB". A single key containing both characters supplies both
            // parts.
            string iDNumber = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    if (collection.Keys.Contains("姓名"))
                    {
                        return collection.First(s => s.Key == "姓名").Value;
                    }
                    return iDNumber;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("姓名"))
                    {
                        return collection.First(s => s.Key == "姓名").Value;
                    }
                    return iDNumber;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Any(s => s.Contains("姓")) && collection.Keys.Any(s => s.Contains("名")))
                    {
                        return collection.First(s => s.Key.Contains("姓")).Value + collection.First(s => s.Key.Contains("名")).Value; ;
                    }
                    return iDNumber;
                case IDCardTypeEnum.VAT:
                    return iDNumber;
                case IDCardTypeEnum.VLC:
                    return iDNumber;
                case IDCardTypeEnum.None:
                    return iDNumber;
                default:
                    return iDNumber;
            }
        }

        /// <summary>
        /// 判断识别结果是否有效
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public bool IsCollectionInvalid(Dictionary<string, string> collection)
        {
            // Returns true when the collection is non-null and has at least one entry.
            // GetRecogColletion negates it to detect a failed recognition.
            return (collection != null && collection.Count > 0);
        }

        /// <summary>
        /// 检查是否是识别模式的名称
        /// </summary>
        /// <param name="serviceOutputImageModel"></param>
        /// <returns></returns>
        public bool CheckIdentify(ServiceOutputImageModel serviceOutputImageModel)
        {
            // True for the name formats that need recognised content (holder name, card number or
            // invoice detail), as opposed to prefix-based DateTime and Number.
            if (serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardName ||
                serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardSN ||
                serviceOutputImageModel.NameFormat == NameFormatEnum.DateNumberDetail)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断类型是不是简报类型
        /// </summary>
        /// <param name="outputFormatEnum"></param>
        /// <returns></returns>
        public bool IsExcelOrText(OutputFormatEnum outputFormatEnum)
        {
            // True for the two pure report formats and the two combined report-plus-JPG formats.
            if (outputFormatEnum == OutputFormatEnum.Excel ||
                outputFormatEnum == OutputFormatEnum.Excel_JPG ||
                outputFormatEnum == OutputFormatEnum.Text ||
                outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 选择创建PDF完成后执行的方法
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="fName"></param>
        /// <param name="action"></param>
        public void ExcuteWhenPDFOutPut(ServiceModel serviceModel, string fName, Action action)
        {
            // With an explicit name the PDF is always built. Without one, the prefix-based formats
            // still build it under a generated name. ID-based formats build nothing and only
            // publish a delete event for serviceModel.DstPath.
            if (!string.IsNullOrEmpty(fName))
            {
                CreatePDFPreview(serviceModel, fName, action);
            }
            else
            {
                if (serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardName &&
                    serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardSN)
                    CreatePDFPreview(serviceModel, fName, action);
                else
                    ApplicationHelper.Invoke(() => EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath }));
            }
        }

        /// <summary>
        /// 创建PDF
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="fName"></param>
        /// <param name="action"></param>
        public void CreatePDFPreview(ServiceModel serviceModel, string fName, Action action)
        {
            // Builds the PDF at DstPath from DstPathList, either as an image PDF at the quality
            // derived from CompressionType or as a searchable PDF through OCR. Other output
            // formats build nothing. The callback runs in every case, including when building
            // fails.
            bool isnor = false;
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
            {
                isnor = PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList, serviceModel.DstPath, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));
            }
            else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF_Searchable)
            {
                isnor = CmOCRProcessHelper.ProcessOCR(serviceModel.DstPathList, serviceModel.DstPath, serviceModel.Language);
            }

            // The move and the folder events happen only when building succeeded. Otherwise
            // DstPath is left as it is.
            if (isnor)
            {
                string destPath = string.Empty;
                if (!string.IsNullOrEmpty(fName))
                {
                    // An explicit name is made unique against existing files. Without one, a path
                    // is generated from the prefix and name format.
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(fName);
                }
                else
                {
                    IFileExtension fileExtension = IocContainer.Resolve<IFileExtension>();
                    string ext = fileExtension.GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                    destPath = PathHelper.CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat,
                                                             serviceModel.OutputInfo.OutputFormat, ext, false);
                }
                // Removes any view entry already showing destPath before the move, so the add
                // event below does not duplicate it.
                ApplicationHelper.Invoke(() => EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = destPath }));
                FileHelper.Move(serviceModel.DstPath, destPath);
                // The old-path removal and new-path addition are published together on the UI
                // thread, after the move has finished.
                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });
                    FolderAddItemEventArg folderAddItemEventArg = new FolderAddItemEventArg(null);
                    folderAddItemEventArg.InitalizationWhenExistFile(destPath, true);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderAddItemEventArg);


                });
            }

            if (action != null)
                action();
        }

        /// <summary>
        /// 获取识别集合
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="serviceModel"></param>
        /// <param name="templateId"></param>
        /// <param name="isNormal"></param>
        /// <param name="collectionList"></param>
        /// <param name="returnType"></param>
        public bool GetRecogColletion(string imagePath, ServiceModel serviceModel, int templateId, ref bool isNormal, ref List<Dictionary<string, string>> collectionList, ref int returnType)
        {
            // Returns true only when a result was obtained, and shows an auto-closing warning
            // dialog otherwise. Template ids 1000 and 1001 use the ID-card recogniser with
            // serviceModel's IDCardIndex and set isNormal to true. All other ids use the local SDK
            // through GetResByLocal. On the ID-card route returnType is never written, and on
            // failure collectionList keeps whatever the caller passed in.
            bool isReturned = false;
            if (templateId != 1000 && templateId != 1001)
            {
                isNormal = false;

                STRUploadImgError errorCode = STRUploadImgError.None;

                //通过本地获取
                collectionList = Instance.GetResByLocal(imagePath, templateId, ref errorCode, ref returnType);
                // Maps each error code to its localized message. GetResByLocal itself only ever
                // reports Mismatching, so None is reached whenever it does not throw, even if the
                // list is empty.
                switch (errorCode)
                {
                    case STRUploadImgError.None:
                        isReturned = true;
                        break;
                    case STRUploadImgError.NetDisConnected:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
                        break;
                    case STRUploadImgError.Mismatching:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                        break;
                    case STRUploadImgError.AnotherNetError:
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetError"]);
                        break;
                    default:
                        break;
                }
                return isReturned;
            }
            else
            {
                isNormal = true;

                // Wraps the single recognised dictionary in a new list, giving the same shape as
                // the SDK route.
                Dictionary<string, string> collection = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, imagePath);
                if (!Instance.IsCollectionInvalid(collection))
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                }
                else
                {
                    List<Dictionary<string, string>> gg = new List<Dictionary<string, string>>();
                    gg.Add(collection);
                    collectionList = gg;

                    isReturned = true;
                }
                return isReturned;
            }
        }

        #endregion
    }
}
