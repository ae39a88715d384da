using System.Web.Http;
using Owin;

namespace GradBackend
{
    /// <summary>
    /// Configures Web API on the OWIN pipeline.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Adds Web API, with its attribute routes, to the application.
        /// </summary>
        /// <param name="app">The OWIN application.</param>
        public void Configuration(IAppBuilder app)
        {
            var config = new HttpConfiguration();
            config.MapHttpAttributeRoutes();
            app.UseWebApi(config);
        }
    }
}
