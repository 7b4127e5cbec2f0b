public enum MailStatus
{
    /// <summary>
    /// Value 0, so a mail status field left unset reads as unread.
    /// </summary>
    unread,//未读
    read,//已读未领
    unclaimed//已领
}
