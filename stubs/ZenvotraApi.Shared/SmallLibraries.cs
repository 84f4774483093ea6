// Stand-ins for three small outside libraries that no registry serves: ApiTools (ApiError),
// UtilityParsersStandard (Parse.SentinelDate) and Microsoft.TeamFoundation.Common (TFCommonUtil).
namespace ApiTools.ApiResponses
{
    public class ApiError
    {
        public ApiError(int statusCode, string status, string message)
        {
            StatusCode = statusCode;
            Status = status;
            Message = message;
        }

        public int StatusCode { get; }
        public string Status { get; }
        public string Message { get; }
    }
}

namespace UtilityParsersStandard
{
    public static class Parse
    {
        /// <summary>The date that stands for "no date".</summary>
        public static DateTime SentinelDate { get; set; } = new(1900, 1, 1);
    }
}

namespace Microsoft.TeamFoundation.Common
{
    public static class TFCommonUtil
    {
        public static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);
    }
}
