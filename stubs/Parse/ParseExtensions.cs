// Stand-in for the Parse SDK's ParseExtensions: SaveAllAsync saves each object into the local store.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseExtensions
    {
        public static Task SaveAllAsync<T>(this IEnumerable<T> objects) where T : ParseObject
        {
            return Task.WhenAll(objects.Select(o => o.SaveAsync()).ToArray());
        }
    }
}
