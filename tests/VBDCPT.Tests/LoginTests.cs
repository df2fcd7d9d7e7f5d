using Xunit;

public class LoginTests
{
    [Fact]
    public void SettingsComeBackAndAStoredUserSendsLoginToTheStartPage()
    {
        string store = Phone.NewStore();
        string[] s = Phone.Run(store, "tap login", "type txtPassword secret", "tap remember me", "appbar 0", "tap login");
        Assert.Contains("cbxAutoLogin: [ ] remember me", s[1]);
        Assert.Contains("== HomePage", s[4]);
        Assert.Contains("txtPassword: [******]", s[5]);
        Assert.Contains("cbxAutoLogin: [x] remember me", s[5]);

        // After a restart, with no user stored, the page opens with what was saved.
        s = Phone.Run(store, "tap login", "type txtPhone bob", "appbar 0", "tap login");
        Assert.Contains("txtPassword: [******]", s[1]);
        Assert.Contains("btnLogin: (register)", s[1]);
        Assert.Contains("== LoginPage", s[4]);
        Assert.Contains("txtPhone: [bob]", s[4]);
        Assert.DoesNotContain("btnLogin", s[4]);

        // A new start has no NeedNavigateToDetail: the stored user sends login to the start page.
        s = Phone.Run(store, "tap login");
        Assert.Contains("== HomePage", s[1]);
    }

    [Fact]
    public void RegisterOpensFromLogin()
    {
        string[] s = Phone.Run(Phone.NewStore(), "tap login", "tap register");
        Assert.Contains("== RegisterPage", s[2]);
    }
}
