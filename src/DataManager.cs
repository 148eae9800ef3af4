namespace Brisalin.IBOSS.PRD.Basics.DataAccess
{
    public static class DataManager
    {
        /// <summary>
        /// 数据库连接字符串格式：{0} IP，{1} 端口，{2} SID，{3} 账号，{4} 密码
        /// </summary>
        public const string ConnectionStringFormat = "Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))(CONNECT_DATA=(SID={2})));User Id={3};Password={4};";

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string ConnectionString
        {
            get;
            set;
        }
    }
}
