/*
 * Plain mutable bag of eight string settings. Each property is a getter and setter over its own
 * backing field, with no validation, defaults or change notification, so every value is null until
 * a caller assigns it.
 */
namespace SoltaRix.Models
{
    public class UpdateInfo
    {
        /// <summary>
        /// LanguageKey is stored exactly as given; nothing in this class reads or interprets it.
        /// </summary>
        string _languageKey;

        public string LanguageKey
        {
            get
            {
                return _languageKey;
            }
            set
            {
                _languageKey = value;
            }
        }

        string _updateType;

        /// <summary>
        /// 更新方式
        /// </summary>
        public string UpdateType
        {
            get
            {
                return _updateType;
            }
            set
            {
                _updateType = value;
            }
        }

        string _mainAppName;

        public string MainAppName
        {
            get
            {
                return _mainAppName;
            }
            set
            {
                _mainAppName = value;
            }
        }

        /// <summary>
        /// CurVersion and NewVersion are plain strings; nothing in this class parses or compares
        /// them.
        /// </summary>
        string _curVersion;

        public string CurVersion
        {
            get
            {
                return _curVersion;
            }
            set
            {
                _curVersion = value;
            }
        }

        string _newVersion;

        public string NewVersion
        {
            get
            {
                return _newVersion;
            }
            set
            {
                _newVersion = value;
            }
        }

        /// <summary>
        /// Kept as given, with no check that it is a well-formed address.
        /// </summary>
        string _checkUpdateBaseUrl;

        /// <summary>
        /// 检查更新的base url
        /// </summary>
        public string CheckUpdateBaseUrl
        {
            get
            {
                return _checkUpdateBaseUrl;
            }
            set
            {
                _checkUpdateBaseUrl = value;
            }
        }

        /// <summary>
        /// Scope and ProcessName are independent values; setting one never changes another.
        /// </summary>
        string _scope;

        public string Scope
        {
            get
            {
                return _scope;
            }
            set
            {
                _scope = value;
            }
        }

        string _processName;

        public string ProcessName
        {
            get
            {
                return _processName;
            }
            set
            {
                _processName = value;
            }
        }


    }
}
