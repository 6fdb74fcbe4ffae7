/*
 * Plain data classes for a mail message, the rewards it carries and a game user, with public
 * fields and no logic beyond filling a reward's two values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class Email
{

    public int faId;
    //接收者Id
    public int shouId;
    //发送时间
    public string faTime;
    //邮件内容，正文
    public string message;
    //邮件附带奖励
    public List<EmailReward> rewards;
    public int stateRead;

    public int mailClass;
    public int youTime;
    public string zhutiName;
    public int stateIcon;
}
public class GameUserVo
{
    public int id;
    public string heard;
    public string name;
    public int num;
}
public class EmailReward
{
    public int iconId;
    public int num;

    /// <summary>
    /// Leaves iconId and num at zero.
    /// </summary>
    public EmailReward() { }
    /// <summary>
    /// Sets both fields in one call.
    /// </summary>
    public EmailReward(int iconId,int num)
    {
        this.iconId = iconId;
        this.num = num;
            }
}
