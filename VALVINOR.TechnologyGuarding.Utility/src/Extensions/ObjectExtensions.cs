using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace VALVINOR.TechnologyGuarding.Utility.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>The file of the assembly that defines the instance's type.</summary>
        public static FileInfo GetAssemblyFileInfo(this object instance)
        {
            return new FileInfo(instance.GetType().Assembly.Location);
        }

        /// <summary>The (localizable) description of the enum value, else its name.</summary>
        public static string GetLocalizedDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : field.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description != null ? description.Description : value.ToString();
        }
    }
}
