using UnityEngine;

/// <summary>
/// The server's addresses: the address of the settings file (Resources/settings, key "server") and a request key.
/// </summary>
public static class HttpUrls
{
    private static string server;

    /// <summary>
    /// The server's address, as "http://host:port/".
    /// </summary>
    public static string Server
    {
        get
        {
            if (server == null)
            {
                server = Setting("server");
            }
            return server;
        }
        set { server = value; }
    }

    public static string RegistUrl { get { return GetURL("regist"); } }
    public static string GetVerifyCode { get { return GetURL("get_verify_code"); } }
    public static string VerifyChangePassword { get { return GetURL("verify_change_password"); } }
    public static string ChangePassword { get { return GetURL("change_password"); } }
    public static string BindVisitorAccount { get { return GetURL("bind_visitor_account"); } }

    public static string GetURL(string key)
    {
        return Server + key;
    }

    /// <summary>
    /// A "key=value" line of the settings file; "" when absent.
    /// </summary>
    public static string Setting(string key)
    {
        TextAsset settings = Resources.Load<TextAsset>("settings");
        if (settings != null)
        {
            foreach (string line in settings.text.Replace("\r", string.Empty).Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#") && line.Substring(0, eq).Trim() == key)
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
        }
        return string.Empty;
    }
}
