/*
 * On success, LoginWindow saves Token and StoreCode to the user settings.
 */
namespace JsonDataClass.Sync
{
    public class JsonAuthResponse : JsonResponse
    {
        public string Token { get; set; }
        public string StoreCode { get; set; }
    }
}
