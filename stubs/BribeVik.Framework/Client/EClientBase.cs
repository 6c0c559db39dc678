// Stand-in for the maker's framework BribeVik.Framework: the base of a client of a remote service.
using System.Net;
using System.Net.Http.Json;

namespace BribeVik.Framework.Client;

/// <summary>远程服务客户端基类：以 JSON POST 调用服务地址下的路径。</summary>
public abstract class EClientBase
{
    private static readonly HttpClient Http = new();

    /// <summary>远程服务地址。</summary>
    protected abstract string ServiceAddress { get; }

    /// <summary>POST <paramref name="request"/> 到 {服务地址}/{path}，读回 <typeparamref name="T"/>；400 抛 <see cref="EBizException"/>，其它失败抛 <see cref="EException"/>。</summary>
    protected async Task<T> ExecutePubAsync<T>(string path, object request)
    {
        using var response = await Http.PostAsJsonAsync(ServiceAddress.TrimEnd('/') + "/" + path, request);
        if (response.IsSuccessStatusCode) return await response.Content.ReadFromJsonAsync<T>();

        var body = await response.Content.ReadAsStringAsync();
        if (response.StatusCode == HttpStatusCode.BadRequest) throw new EBizException(body);
        throw new EException($"附件服务调用失败（{(int)response.StatusCode}）：{body}");
    }
}
