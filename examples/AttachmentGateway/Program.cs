// The library's example host: a gateway derived from AttachmentControllerBase.
// Start: dotnet run --project examples/AttachmentGateway --urls http://127.0.0.1:5000
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
// 业务错误（EBizException）以 HTTP 400 + 消息返回。
builder.Services.AddControllers(options => options.Filters.Add<EBizExceptionFilter>());

var app = builder.Build();
// FileUrl 指向 UrlPrefix 下的静态文件：把存储根目录挂载到该前缀。
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Directory.CreateDirectory(EAttachmentSetting.RootFullPath).FullName),
    RequestPath = EAttachmentSetting.UrlPrefix
});
app.MapControllers();
app.Run();
