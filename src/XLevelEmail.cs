
/// <summary>
/// Mail fields that XUIPanelMail unpacks from its mail request; AKeyToGetListener collects entries
/// whose isReceive equals 1.
/// </summary>
public class XLevelEmail {
    public int id;
    public string emailTitle;
    public string emailText;
    public string sendTime;
    public int sendUserId;
    public string sendUserName;
    public int reciveId;
    public string reciveUserName;
    public int goodsId;
    public int goodsNum;
    public int isRead;
    public int isReceive;
    public int idDel;

    
}
