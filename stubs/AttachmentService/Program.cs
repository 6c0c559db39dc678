// Stand-in for the remote attachment service that AttachmentClient calls (the maker's server, which can't be had).
// Start: dotnet run --project stubs/AttachmentService --urls http://127.0.0.1:5080
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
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
