/*
 * Sends scene activations to a cloud REST endpoint. Each call is one blocking POST built from the
 * base URL and token fixed at construction.
 */
using System.Net.Http;

namespace LevitonDecoraDriver
{
    public class LevitonApiClient
    {
        private readonly HttpClient _http = new HttpClient();
        private readonly string _baseUrl;
        private readonly string _accessToken;

        public LevitonApiClient(string baseUrl, string accessToken)
        {
            _baseUrl = baseUrl.TrimEnd('/');
            _accessToken = accessToken;
        }

        // Throws when the cloud does not answer or answers with a status that is not a success.
        public void ActivateScene(string residenceId, string sceneId)
        {
            var url = _baseUrl + "/Residences/" + residenceId + "/scenes/" + sceneId + "/activate";
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            // No scheme is added, and TryAddWithoutValidation skips the header format check.
            request.Headers.TryAddWithoutValidation("Authorization", _accessToken);
            // The synchronous Send blocks until the answer arrives.
            using (var response = _http.Send(request))
            {
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
