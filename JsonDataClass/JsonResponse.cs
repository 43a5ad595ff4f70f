namespace JsonDataClass
{
    /// <summary>
    /// Outcome shared by every server response; Message carries the reason when Success is false.
    /// </summary>
    public class JsonResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
