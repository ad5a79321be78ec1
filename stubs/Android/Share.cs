// Stand-in for Plugin.Share, which no registry serves here: the phone's share sheet, which on the
// console prints what would be shared.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;

        public static IShare Current { get; set; } = new ConsoleShare();
    }

    public class ConsoleShare : IShare
    {
        public Task<bool> Share(ShareMessage message)
        {
            System.Console.WriteLine($"[share] {message.Text} {message.Url}");
            return Task.FromResult(true);
        }
    }
}
