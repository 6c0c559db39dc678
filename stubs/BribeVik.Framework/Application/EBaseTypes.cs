// Stand-in for the maker's framework BribeVik.Framework: the bases of every contract.
namespace BribeVik.Framework.Application.Contracts.Base;

/// <summary>请求契约基类。</summary>
[Serializable]
public class EBaseRequestType
{
}

/// <summary>响应契约基类。</summary>
[Serializable]
public class EBaseResponseType
{
    /// <summary>是否业务成功（随响应序列化）。</summary>
    public bool IsSuccess { get; set; }
}
