using BribeVik.SF.Files.Attachment.Client;
using Microsoft.AspNetCore.Mvc;

namespace AttachmentGateway;

/// <summary>附件网关：七个动作全部来自 <see cref="AttachmentControllerBase"/>。</summary>
[Route("api/Attachment/[action]")]
public class AttachmentController : AttachmentControllerBase
{
}
