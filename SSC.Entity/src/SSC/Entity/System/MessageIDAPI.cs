namespace SSC.Entity.System
{
    /// <summary>
    /// API 错误代码 (error_id)
    /// </summary>
    public enum MessageIDAPI
    {
        处理失败 = 1,
        登入失败 = 2,
        请先登入 = 3
    }
}
