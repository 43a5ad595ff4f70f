/*
 * Reply to a posting; only Success and Message carry the outcome.
 */
namespace JsonDataClass.Sync
{
    public class JsonPostingResponse : JsonResponse
    {
    }
}
