using System;
using System.IO;
using Renveto.ZPVIP.Picture.ZPImage.Utils;
using Xunit;

namespace Renveto.Tests.Picture
{
    public class PictureTests
    {
        [Fact]
        public void LRUCache_EvictsTheLeastRecentlyUsedWhenFull()
        {
            var cache = new ZPLRUCache<string>(2);
            cache.Set("a", "A");
            cache.Set("b", "B");
            Assert.Equal("A", cache.Get("a"));

            cache.Set("c", "C");

            Assert.Null(cache.Get("b"));
            Assert.Equal("A", cache.Get("a"));
            Assert.Equal("C", cache.Get("c"));
            Assert.Equal(2, cache._size);
        }

        [Fact]
        public void LRUCache_SetOfAKnownKeyReplacesItAndRemoveFreesItsSlot()
        {
            var cache = new ZPLRUCache<string>(2);
            cache.Set("a", "A");
            cache.Set("a", "A2");
            Assert.Equal(1, cache._size);
            Assert.Equal("A2", cache.Get("a"));

            cache.Remove("a");

            Assert.Equal(0, cache._size);
            Assert.Null(cache.Get("a"));
        }

        [Fact]
        public void ImageConfigInit_DeletesTheOldestFilesUntilTheFolderFitsTheLimit()
        {
            var dir = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Image");
            Directory.CreateDirectory(dir);
            var now = DateTime.UtcNow;
            foreach (var (name, age) in new[] { ("old", 3), ("mid", 2), ("new", 1) })
            {
                var path = Path.Combine(dir, name);
                File.WriteAllBytes(path, new byte[100]);
                File.SetLastWriteTimeUtc(path, now.AddHours(-age));
            }

            ZPImageConfig.Init(dir, 250, 10);

            Assert.False(File.Exists(Path.Combine(dir, "old")));
            Assert.True(File.Exists(Path.Combine(dir, "mid")));
            Assert.True(File.Exists(Path.Combine(dir, "new")));
        }
    }
}
