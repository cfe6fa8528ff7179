namespace CYSAREX.BaseModel.StatusType
{
    /// <summary>
    /// STATUS: STRING
    /// </summary>
    public class StringStatusType : BaseTsModel<StringStatusType>
    {
        public string Value { get; set; }
    }
}
