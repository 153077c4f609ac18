/*
 * A MemoryCache subclass built from injected options, which also exposes a second, separate inner
 * cache with a size limit of 1024.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace welviTec.Core.Cache
{
    public class AuthMemoryCache : MemoryCache
    {
        public MemoryCache Cache { get; } = new MemoryCache(new MemoryCacheOptions
        {
            SizeLimit = 1024
        });

        public AuthMemoryCache(IOptions<MemoryCacheOptions> optionsAccessor) : base(optionsAccessor) { }
    }
}
