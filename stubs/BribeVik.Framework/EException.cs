// Stand-in for the maker's framework BribeVik.Framework: the exceptions the library throws.
namespace BribeVik.Framework;

/// <summary>框架异常（非业务错误，如远程服务失败）。</summary>
public class EException : Exception
{
    public EException(string message) : base(message) { }
}

/// <summary>业务异常：信息面向调用方，宿主以 HTTP 400 + 消息返回。</summary>
public class EBizException : EException
{
    public EBizException(string message) : base(message) { }
}
