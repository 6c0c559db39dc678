// Stand-in for the maker's framework BribeVik.Framework: process-wide shared instances.
namespace BribeVik.Framework;

/// <summary>依赖获取。</summary>
public static class Dependency
{
    /// <summary>进程内共享的 <typeparamref name="T"/> 实例，首次使用时创建。</summary>
    public static class Instance<T> where T : new()
    {
        private static readonly Lazy<T> Lazy = new(() => new T());

        public static T Value => Lazy.Value;
    }
}
