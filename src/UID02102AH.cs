using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// The host's part of screen UID02102A, as the framework's page did it: init, process, render.
    /// </summary>
    public class UID02102AH : IHttpHandler
    {
        public bool IsReusable
        {
            get { return false; }
        }
        public void ProcessRequest(HttpContext objHttpContext)
        {
            UID02102AUI oUID02102AUI = new UID02102AUI();
            oUID02102AUI.OnInit(objHttpContext);
            oUID02102AUI.Process();
            oUID02102AUI.Render(new HtmlTextWriter(objHttpContext.Response.Output));
        }
    }
}
