// Stand-in for the Google Mobile Ads SDK's request and placement types (GoogleMobileAds.Api; SDK
// stand-in, see README): an AdRequest made by its Builder carries nothing (there is no targeting here),
// AdSize names a banner size and AdPosition a banner's place on the screen.
namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top = 0, Bottom = 1 }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        readonly int m_width;
        readonly int m_height;

        AdSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        public override string ToString() { return m_width + "x" + m_height; }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }
}
