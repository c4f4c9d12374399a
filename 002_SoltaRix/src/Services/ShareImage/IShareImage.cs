namespace SoltaRix.Services.ShareImage
{
    public interface IShareImage
    {
    }
}
