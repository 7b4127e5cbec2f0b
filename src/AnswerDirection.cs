public enum AnswerDirection
{
    /// <summary>
    /// 横
    /// </summary>
    left_right,
    /// <summary>
    /// 竖
    /// </summary>
    top_bottom
}
