// Stand-in for the maker's framework BribeVik.Framework: marking a business result.
using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.Framework.Application.Contracts;

/// <summary>响应扩展。</summary>
public static class EResponseExtensions
{
    /// <summary>标记响应为成功的业务结果。</summary>
    public static void BizResult(this EBaseResponseType response) => response.IsSuccess = true;
}
