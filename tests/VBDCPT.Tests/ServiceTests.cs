using Xunit;

public class ServiceTests
{
    [Fact]
    public void RegisterChecksItsFieldsInOrderThenSignsUpAndStoresTheUser()
    {
        using (Service service = new Service())
        {
            string store = Phone.NewStore();
            // Each "appbar 0" follows one more filled field. The odd indices fill a field and the
            // even ones from 2 to 12 show the next field's error, so the order of the toasts is
            // the order of the checks.
            string[] s = Phone.RunWith(service.Address, store, "tap register", "appbar 0", "type UserNameBox bob", "appbar 0",
                "type EmailBox bob@", "appbar 0", "type EmailBox bob@example.com", "appbar 0", "type PasswordBox pw", "appbar 0",
                "type ConfirmPasswordBox px", "appbar 0", "type ConfirmPasswordBox pw", "appbar 0", "tap login");
            Assert.Contains("toast: " + Result.ERROR_NOT_INPUT_USERNAME, s[2]);
            Assert.Contains("toast: " + Result.ERROR_EMAIL_NOT_INPUT, s[4]);
            Assert.Contains("toast: " + Result.ERROR_EMAIL_PATTERN, s[6]);
            Assert.Contains("toast: " + Result.ERROR_NOT_INPUT_PASSWORD, s[8]);
            Assert.Contains("toast: " + Result.ERROR_NOT_INPUT_ENSURE_PASSWORD, s[10]);
            Assert.Contains("toast: " + Result.ERROR_PASSWORD_CONFIRM, s[12]);
            Assert.Contains("message: " + Result.OK_REGISTER, s[14]);
            Assert.Contains("== HomePage", s[14]);
            // The stored user now sends login to the start page.
            Assert.Contains("== HomePage", s[15]);
        }
    }

    [Fact]
    public void ARefusedSignUpShowsTheReplyAndEnablesOkAgain()
    {
        using (Service service = new Service())
        {
            string store = Phone.NewStore();
            string[] s = Phone.RunWith(service.Address, store, "tap register", "type UserNameBox bob", "type EmailBox bob@example.com",
                "type PasswordBox   ", "type ConfirmPasswordBox   ", "appbar 0", "back", "tap login");
            Assert.Contains("toast: username, mobile and password are all needed", s[6]);
            Assert.Contains("== RegisterPage", s[6]);
            // "disabled" would show on the Ok button while a request is pending. It must be gone
            // once the reply has arrived.
            Assert.DoesNotContain("disabled", s[6]);
            // Nothing was stored: login still opens.
            Assert.Contains("== LoginPage", s[8]);
        }
    }

    [Fact]
    public void RegisterWithoutTheServiceShowsTheNetworkErrorAndEnablesOkAgain()
    {
        // Phone.Run hands over an address with no listener, so the sign-up request fails and the
        // network error is shown.
        string[] s = Phone.Run(Phone.NewStore(), "tap register", "type UserNameBox bob", "type EmailBox bob@example.com",
            "type PasswordBox pw", "type ConfirmPasswordBox pw", "appbar 0");
        Assert.Contains("toast: " + Result.ERROR_NETWORK, s[6]);
        Assert.Contains("== RegisterPage", s[6]);
        Assert.DoesNotContain("disabled", s[6]);
    }

    [Fact]
    public void FeedbackSendsTheMessageAndKeepsThePhone()
    {
        using (Service service = new Service())
        {
            string store = Phone.NewStore();
            string[] s = Phone.RunWith(service.Address, store, "tap feedback", "type txtCaption 123", "appbar 0",
                "type txtCaption 13800138000", "type txtContent too short", "appbar 0",
                "type txtContent the totals look right to me", "appbar 0");
            // The toasts are checked as the shell prints them: "123" is refused as a phone number
            // at s[3], a short message at s[6], and the send succeeds at s[8], which also clears
            // the content.
            Assert.Contains("toast: 173586631", s[3]);
            Assert.Contains("toast: 173586682", s[6]);
            Assert.Contains("toast: 173587351", s[8]);
            Assert.Contains("txtContent: []", s[8]);
            Assert.Equal("13800138000\t17358725913800138000\tthe totals look right to me\n", service.Suggestions);

            // A second start with the same store shows the phone number again in the caption, so
            // it survives a restart.
            s = Phone.RunWith(service.Address, store, "tap feedback");
            Assert.Contains("txtCaption: [13800138000]", s[1]);
        }
    }

    [Fact]
    public void FeedbackWithoutTheServiceShowsAToastAndKeepsTheMessage()
    {
        string[] s = Phone.Run(Phone.NewStore(), "tap feedback", "type txtCaption 13800138000", "type txtContent the totals look right to me", "appbar 0");
        Assert.Contains("toast: 173587320", s[4]);
        Assert.Contains("txtContent: [the totals look right to me]", s[4]);
        Assert.DoesNotContain("disabled", s[4]);
    }
}
