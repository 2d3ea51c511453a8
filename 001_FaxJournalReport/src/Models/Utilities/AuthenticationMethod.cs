/*
 * Three authentication methods, numbered from 1, each tied to a StringValue text.
 */
namespace FaxJournalReport.Models.Utilities
{
    public enum AuthenticationMethod
    {
        [StringValue("FORMS")]
        FORMS=1,
        [StringValue("WINDOWS")]
        WINDOWSAUTHENTICATION =2,
        [StringValue("SSO")]
        SINGLESIGNON =3
    }
}
