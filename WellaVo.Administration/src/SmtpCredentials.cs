namespace WellaVo.Administration
{
    /// <summary>
    /// The mail server credentials of the "MailService.SmtpCredentials" setting, kept as XML by
    /// SmtpCredentialsFormViewModel.
    /// </summary>
    public class SmtpCredentials
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string AuthenticationType { get; set; }
    }
}
