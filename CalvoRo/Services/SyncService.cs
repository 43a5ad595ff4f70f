/*
 * Wraps calls to a remote REST API through one shared static RestClient, which must be assigned
 * before any method runs. Each method builds a request for one route and authenticates with an
 * x-api-key header or a Bearer token from the caller. It then executes the request and, on HTTP
 * 200, returns the body deserialized case-insensitively into the matching response type. Any other
 * status or any exception returns the pre-built response with Success false and, in most methods,
 * a message, so callers check Success instead of catching. Only ApiLogin is asynchronous; the rest
 * block until the call ends.
 */
using CalvoRo.Models;
using JsonDataClass;
using JsonDataClass.Mongo;
using JsonDataClass.Sync;
using JsonDataClass.V2;
using RestSharp;
using System.Net;
using System.Text.Json;

namespace CalvoRo.Services
{
    public class SyncService
    {
        /// <summary>
        /// Sent as the x-api-key header by every method that takes no key of its own; PostRfidRaw
        /// sends its own parameter instead.
        /// </summary>
        private static string apiKey = "YOUR_API_KEY";
        /// <summary>
        /// Shared by all methods and never created here, so it must be assigned, with its base
        /// address, before the first call.
        /// </summary>
        public static RestClient RestClient;

        /// <summary>
        /// Posts the credentials as a JSON body and awaits the reply; on 200 the server's response
        /// replaces the local one, so Success and Message are whatever the server sent.
        /// </summary>
        public static async Task<JsonAuthResponse> ApiLogin(string username, string password)
        {
            var resp = new JsonAuthResponse();
            try
            {
                var request = new RestRequest("V2/Authenticate/Login", Method.Post);
                request.AddJsonBody(new JsonAuth { Username = username, Password = password });

                var response = await RestClient.ExecuteAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Case-insensitive matching lets camelCase JSON fill PascalCase properties; an
                    // empty or malformed body throws here and is turned into a failed response by
                    // the catch.
                    resp = JsonSerializer.Deserialize<JsonAuthResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    // ErrorMessage comes from the HTTP client and may be empty when the server
                    // simply answered with a non-200 status.
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
     
            return resp;
        }
        #region Middleware
        /// <summary>
        /// Fetches reader settings with only the static API key; the sync date and token arguments
        /// are not added to the request.
        /// </summary>
        public static JsonReaderCfgResponse GetRfidReaderSettings(DateTime? lastSyncDate, string token)
        {
            var resp = new JsonReaderCfgResponse();
            try
            {
                var request = new RestRequest("V2/MarkSold/GetRfidReaderSettings", Method.Get);
                request.AddHeader("x-api-key", apiKey);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonReaderCfgResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else 
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }

        /// <summary>
        /// Sends the last sync time as a query value and the caller's token as a Bearer header; on
        /// failure only Success is cleared and no message is set.
        /// </summary>
        public static JsonBatchRangeResponse GetItemSerialRangeId(DateTime? lastSyncDate, string token)
        {
            var resp = new JsonBatchRangeResponse();
            try
            {
                var request = new RestRequest("V2/MarkSold/GetItemSerialRangeId", Method.Get);
                // Formats in 24-hour time with no fractional seconds or zone offset; a null date
                // passes a null value to the parameter.
                request.AddParameter("lastSyncDate", lastSyncDate != null ? lastSyncDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : null, true);
                request.AddHeader("Authorization", "Bearer " + token);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonBatchRangeResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                }
            }
            catch (Exception)
            {
                resp.Success = false;
            }
            return resp;
        }

        /// <summary>
        /// Asks for the serials between two ids, passed as query values, with the caller's Bearer
        /// token.
        /// </summary>
        public static JsonSerialInfoResponse GetItemSerialsByRange(int startId, int lastId, string token)
        {
            var resp = new JsonSerialInfoResponse();
            try
            {
                var request = new RestRequest("V2/MarkSold/GetItemSerialsByRange", Method.Get);
                request.AddParameter("startId", startId, true);
                request.AddParameter("lastId", lastId, true);
                request.AddHeader("Authorization", "Bearer " + token);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonSerialInfoResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }

        /// <summary>
        /// Posts the given serials to a caller-chosen route, mapping each to the posting shape,
        /// with the caller's Bearer token.
        /// </summary>
        public static JsonPostingResponse UpdateItemSerialsMySql(string apiRoute, List<MarkSoldSerialModel> serials, string token)
        {
            var resp = new JsonPostingResponse();
            try
            {
                var request = new RestRequest(apiRoute, Method.Post);
                // Any serial with a null CreatedDate makes .Value throw InvalidOperationException,
                // and a null list throws in Select; both end in the catch as a failed response
                // carrying the exception message.
                request.AddJsonBody(new JsonPosting
                {
                    Serials = serials.Select(x => new JsonSerialInfo
                    {
                        Epc = x.Epc,
                        ItemMasterCode = x.ItemMasterCode,
                        Remark = x.Remark,
                        Qty = x.Qty,
                        CreatedDate = DateTime.SpecifyKind(x.CreatedDate.Value, DateTimeKind.Utc).ToLocalTime(),
                        PosId = x.PosId
                    }).ToList()
                });
                request.AddHeader("Authorization", "Bearer " + token);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonPostingResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }
        #endregion
        #region Rfid Stations
        /// <summary>
        /// Looks up stations by the given name, sent as the data value, with byWarehouse fixed to
        /// false; on failure no message is set.
        /// </summary>
        public static RfidStationResp GetRfidStations(string name)
        {
            var resp = new RfidStationResp();
            try
            {
                var request = new RestRequest("V2/rfid/Reader/GetRFIDStations", Method.Get);
                request.AddHeader("x-api-key", apiKey);
                request.AddParameter("data", name, true);
                request.AddParameter("byWarehouse", false, true);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<RfidStationResp>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                }
            }
            catch (Exception)
            {
                resp.Success = false;
            }
         
            return resp;
        }
        /// <summary>
        /// Posts raw tag reads for one store to a caller-chosen route, using the caller's key
        /// rather than the static one.
        /// </summary>
        public static JsonPostingResponse PostRfidRaw(string apiRoute, string apiKey, string storeCode, List<TagModel> tagList)
        {
            var resp = new JsonPostingResponse();
            try
            {
                var request = new RestRequest(apiRoute, Method.Post);
                request.AddJsonBody(new JsonPosting
                {
                    Serials = tagList.Select(x => new JsonSerialInfo { Epc = x.EPC, PosId = x.READER }).ToList(),
                    StoreCode = storeCode
                });
                // This is the apiKey parameter, which hides the static field of the same name
                // inside this method.
                request.AddHeader("x-api-key", apiKey);
              
                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonPostingResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    // Unlike the other methods, the failure message joins status code, client
                    // error, status description and raw body on separate lines, so server-side
                    // error text is kept.
                    resp.Message = "Status: " + response.StatusCode.ToString() + "\n Error: " + response.ErrorMessage + "\n Description: " + response.StatusDescription + "\n Content: " + response.Content;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }
        #endregion
        #region Delivery Orders
        /// <summary>
        /// Fetches the current delivery orders with the static API key and no filter.
        /// </summary>
        public static JsonOrderResponse GetDeliveryOrders()
        {
            var resp = new JsonOrderResponse();
            try
            {
                var request = new RestRequest("V2/Garmenix/Issuance/GetDeliveryOrders", Method.Get);
                request.AddHeader("x-api-key", apiKey);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonOrderResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }

        /// <summary>
        /// Requests the serials of the given orders with the static API key.
        /// </summary>
        public static JsonSerialResponse GetDeliveryOrderSerials(List<long> orderIds)
        {
            var resp = new JsonSerialResponse();
            try
            {
                var request = new RestRequest("V2/Garmenix/Issuance/GetDeliveryOrderSerials", Method.Get);
                request.AddHeader("x-api-key", apiKey);
                // The id list goes into the request body rather than the query string, even though
                // the request is a GET.
                request.AddBody(orderIds);

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonSerialResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
            return resp;
        }

        /// <summary>
        /// Posts a single serial to the update route with the static API key.
        /// </summary>
        public static JsonPostingResponse UpdateDeliveryOrders(JsonSerial serial)
        {
            var resp = new JsonPostingResponse();
            try
            {
                var request = new RestRequest("V2/Garmenix/Issuance/UpdateDeliveryOrders", Method.Post);
                request.AddHeader("x-api-key", apiKey);
                request.AddJsonBody(new JsonSerialPosting
                {
                    Serials = new List<JsonSerial> { serial }
                });

                var response = RestClient.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    resp = JsonSerializer.Deserialize<JsonPostingResponse>(response.Content, new JsonSerializerOptions() { PropertyNameCaseInsensitive = true });
                }
                else
                {
                    resp.Success = false;
                    resp.Message = response.ErrorMessage;
                }
            }
            catch (Exception e)
            {
                resp.Success = false;
                resp.Message = e.Message;
            }
          
            // Either the server's response from a 200, or the pre-built one with Success false and
            // the client or exception message.
            return resp;
        }
        #endregion
    }
}
