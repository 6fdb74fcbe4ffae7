
/// <summary>
/// Feedback fields; XUIPanelMail fills lists of these and splits them by userId and bugId.
/// </summary>
public class XFeedback {

    public int id;
    public int userId;
    public string playerText;
    public string officalText;
    public int bugId;
    public string createTime;
    
}
