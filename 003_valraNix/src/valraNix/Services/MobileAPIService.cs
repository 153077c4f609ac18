/*
 * Sets up the mobile app's API service by passing the mobile auth service and configuration to the
 * base class and building its own HTTP client.
 */
using welviTec.Core.Interfaces;
using welviTec.Core.Services;
using Microsoft.Extensions.Configuration;
using System;
using System.Net.Http;

namespace valraNix.Services;

public class MobileAPIService : APIService
{
    readonly HttpClient _httpClient;
    readonly IAuthService _authService;
    readonly IConfiguration _configuration;

    public MobileAPIService(MobileAuthService authService, IConfiguration configuration) : base(authService, configuration)
    {
        _authService = authService;
        _configuration = configuration;

        _httpClient = new HttpClient();
        // Construction throws if "ApiBaseAddress" is missing or is not an absolute URI.
        _httpClient.BaseAddress = new Uri(_configuration["ApiBaseAddress"]);
    }
}
