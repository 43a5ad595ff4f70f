/*
 * Credentials a login request carries; the reply is a JsonAuthResponse.
 */
namespace JsonDataClass.Sync
{
    public class JsonAuth
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
