/// <summary>
/// Holds a username and password, both set by the constructor.
/// </summary>
public class UserLogin
{
    public string username;
    public string password;

    public UserLogin(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}
