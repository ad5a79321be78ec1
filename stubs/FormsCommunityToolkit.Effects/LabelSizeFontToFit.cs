// Stand-in for FormsCommunityToolkit.Effects, which no registry serves here. No platform effect
// is registered under this name, so Xamarin.Forms resolves it to no effect, as on a console.
using Xamarin.Forms;

namespace FormsCommunityToolkit.Effects
{
    public class LabelSizeFontToFit : RoutingEffect
    {
        public LabelSizeFontToFit() : base("FormsCommunityToolkit.Effects.LabelSizeFontToFit") { }
    }
}
