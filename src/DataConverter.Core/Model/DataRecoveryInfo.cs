namespace DataConverter.Core.Model
{
    /// <summary>
    /// 数据修正：把 TableName 中 ColumnName 为 OldValue 的记录改为 NewValue
    /// </summary>
    public class DataRecoveryInfo
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }
    }
}
