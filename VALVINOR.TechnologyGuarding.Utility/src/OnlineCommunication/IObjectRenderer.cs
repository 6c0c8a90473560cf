/*
 * Internal contract for writing any object's text form to a TextWriter.
 */
namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using System.IO;

    interface IObjectRenderer
    {
        void RenderObject(object obj, TextWriter writer);
    }
}
