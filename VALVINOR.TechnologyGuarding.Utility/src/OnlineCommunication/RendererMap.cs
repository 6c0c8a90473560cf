namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Renders objects as text for the error trace, with the renderer registered for the object's type or one of
    /// its base types; an exception is rendered with its type, message, stack trace and inner exceptions.
    /// </summary>
    internal static class RendererMap
    {
        private static readonly Dictionary<Type, IObjectRenderer> Renderers = new Dictionary<Type, IObjectRenderer>
        {
            { typeof(Exception), new ExceptionRenderer() }
        };

        public static string FindAndRender(object obj)
        {
            if (obj == null)
                return string.Empty;
            var writer = new StringWriter();
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                IObjectRenderer renderer;
                if (Renderers.TryGetValue(type, out renderer))
                {
                    renderer.RenderObject(obj, writer);
                    return writer.ToString();
                }
            }
            return obj.ToString();
        }

        private sealed class ExceptionRenderer : IObjectRenderer
        {
            public void RenderObject(object obj, TextWriter writer)
            {
                for (var exception = (Exception)obj; exception != null; exception = exception.InnerException)
                {
                    if (exception != obj)
                        writer.WriteLine("Inner exception:");
                    writer.WriteLine("{0}: {1}", exception.GetType().FullName, exception.Message);
                    if (exception.StackTrace != null)
                        writer.WriteLine(exception.StackTrace);
                }
            }
        }
    }
}
