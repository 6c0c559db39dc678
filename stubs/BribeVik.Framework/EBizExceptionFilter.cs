// Stand-in for the maker's framework BribeVik.Framework: the unified business error of a host.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace BribeVik.Framework;

/// <summary>统一业务错误：把 <see cref="EBizException"/> 转为 HTTP 400，消息作为响应体。宿主在 AddControllers 时注册。</summary>
public sealed class EBizExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is not EBizException ex) return;
        context.Result = new ContentResult { StatusCode = 400, Content = ex.Message, ContentType = "text/plain; charset=utf-8" };
        context.ExceptionHandled = true;
    }
}
