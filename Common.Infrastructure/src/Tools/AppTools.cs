using System.Reflection;

namespace Common.Infrastructure.Tools
{
    public static class AppTools
    {
        /// <summary>
        /// The program's product name, taken from the entry assembly.
        /// </summary>
        public static string GetName()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var product = assembly.GetCustomAttribute<AssemblyProductAttribute>();
            return string.IsNullOrEmpty(product?.Product) ? assembly.GetName().Name : product.Product;
        }
    }
}
