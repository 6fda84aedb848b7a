/*
 * Declares the HTTP client contract for the API calls. It covers plain and typed POST and GET
 * requests, JSON serialization, response parsing, raw HttpWebResponse access and an online check.
 */
using System.Net;

namespace SoldeRo.Http
{
    internal interface IWebApiClient
    {
        string Post(string requestUrl, string dto);

        string Post<RequestDto>(string requestUrl, RequestDto dto);

        ResponseDto Post<RequestDto, ResponseDto>(string requestUrl, RequestDto dto);

        string Get<RequestDto>(string requestUrl, RequestDto dto);

        ResponseDto Get<RequestDto, ResponseDto>(string requestlUrl, RequestDto dto);

        ResponseDto ReadResponse<ResponseDto>(string responseContent);

        /// <summary>
        /// base64Encode is optional and defaults to false.
        /// </summary>
        string GetJsonString<RequestDto>(RequestDto dto, bool base64Encode = false);

        HttpWebResponse GetHttpResponse<RequestDto>(string requestUrl, RequestDto dto);

        HttpWebResponse PostHttpResponse<RequestDto>(string requestUrl, RequestDto dto);

        void CheckIsOnline();
    }
}
