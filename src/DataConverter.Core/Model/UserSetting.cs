/*
 * Holds the user's source and target database settings and conversion options, checks them, and
 * saves or loads them as XML in UserSetting.xml in the application base directory. The two version
 * lists are excluded from the XML, so after LoadUserSetting the caller has to call Init to refill
 * them. SourceDB and TargetDB are not created by this class. They must be set, by deserialization
 * or by the caller, before CheckUserSetting runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DataConverter.Core.Model
{
    /// <summary>
    /// 用户配置，保存在程序目录的 UserSetting.xml
    /// </summary>
    public class UserSetting : NotifyObject
    {
        private List<VersionInfo> _sourceVersionList;
        private List<VersionInfo> _targetVersionList;

        /// <summary>
        /// 源数据库
        /// </summary>
        public DBSetting SourceDB { get; set; }

        /// <summary>
        /// 目标数据库（与源数据库在同一服务器）
        /// </summary>
        public DBSetting TargetDB { get; set; }

        /// <summary>
        /// 生成总部库存
        /// </summary>
        public bool IsCreateHQStock { get; set; }

        /// <summary>
        /// 生成总部成本价
        /// </summary>
        public bool IsCreateHQCost { get; set; }

        /// <summary>
        /// 源数据库版本列表
        /// </summary>
        [XmlIgnore]
        public List<VersionInfo> SourceVersionList
        {
            get { return _sourceVersionList; }
            set { _sourceVersionList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 目标数据库版本列表
        /// </summary>
        [XmlIgnore]
        public List<VersionInfo> TargetVersionList
        {
            get { return _targetVersionList; }
            set { _targetVersionList = value; OnPropertyChanged(); }
        }

        private static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSetting.xml"); }
        }

        /// <summary>
        /// 源数据库版本，第一个为默认版本
        /// </summary>
        internal static List<VersionInfo> CreateSourceVersionList()
        {
            // Each call returns a new list, so callers may change it freely. Order matters,
            // because DataType.GetTrasList falls back to the first entry and uses each position as
            // a version index.
            return new List<VersionInfo>
            {
                new VersionInfo { VersionName = "EVMETOR V1", DBName = "EVMETOR_V1", DBAccount = "sa", DBPassWord = string.Empty },
                new VersionInfo { VersionName = "EVMETOR V2", DBName = "EVMETOR_V2", DBAccount = "sa", DBPassWord = string.Empty }
            };
        }

        /// <summary>
        /// 初始化版本列表
        /// </summary>
        public void Init()
        {
            // Source versions come from CreateSourceVersionList; the target list holds a single
            // version.
            SourceVersionList = CreateSourceVersionList();
            TargetVersionList = new List<VersionInfo>
            {
                new VersionInfo { VersionName = "EVMETOR V3", DBName = "EVMETOR_V3", DBAccount = "sa", DBPassWord = string.Empty }
            };
        }

        /// <summary>
        /// 检查配置
        /// </summary>
        public ResponseInfo CheckUserSetting()
        {
            string message = null;

            // Checks run in this order and only the first failure's message is returned. The
            // server address is checked only on SourceDB, since DBOperater reaches both databases
            // through the source server.
            if (string.IsNullOrWhiteSpace(SourceDB.VersionName))
                message = "请选择源数据库类型！";
            else if (string.IsNullOrWhiteSpace(TargetDB.VersionName))
                message = "请选择目标数据库类型！";
            else if (string.IsNullOrWhiteSpace(SourceDB.DBAddress))
                message = "请输入服务器地址！";
            else if (string.IsNullOrWhiteSpace(SourceDB.DBName))
                message = "请输入源数据库名！";
            else if (string.IsNullOrWhiteSpace(TargetDB.DBName))
                message = "请输入目标数据库名！";
            else if (string.IsNullOrWhiteSpace(SourceDB.DBAccount))
                message = "请输入用户名！";
            else if (string.IsNullOrWhiteSpace(SourceDB.DBPassWord))
                message = "请输入源数据库密码！";
            else if (string.IsNullOrWhiteSpace(TargetDB.DBPassWord))
                message = "请输入目标数据库密码！";

            // When no check fails, message stays null, which gives Success true and an empty
            // message.
            return new ResponseInfo { Success = message == null, Message = message ?? string.Empty };
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public ResponseInfo SaveUserSetting()
        {
            try
            {
                // File.Create replaces any existing file, so each save writes the whole setting
                // anew.
                using (var stream = File.Create(FilePath))
                {
                    // The XML holds every public read-write property except the two [XmlIgnore]
                    // version lists, so both DBPassWord values are included.
                    new XmlSerializer(typeof(UserSetting)).Serialize(stream, this);
                }
                return new ResponseInfo { Success = true, Message = string.Empty };
            }
            catch (Exception ex)
            {
                return new ResponseInfo { Success = false, Message = string.Format("保存数据库配置失败，原因:{0}", ex.Message) };
            }
        }

        /// <summary>
        /// 加载配置，Data 为 UserSetting
        /// </summary>
        public static ResponseInfo LoadUserSetting()
        {
            // A missing file is reported as a failure result rather than thrown.
            if (!File.Exists(FilePath))
                return new ResponseInfo { Success = false, Message = "数据库配置文件不存在！" };

            try
            {
                using (var stream = File.OpenRead(FilePath))
                {
                    // The returned setting has null version lists until Init is called on it.
                    var setting = (UserSetting)new XmlSerializer(typeof(UserSetting)).Deserialize(stream);
                    return new ResponseInfo { Success = true, Message = string.Empty, Data = setting };
                }
            }
            catch (Exception ex)
            {
                return new ResponseInfo { Success = false, Message = string.Format("读取数据库配置失败，原因:{0}", ex.Message) };
            }
        }
    }
}
