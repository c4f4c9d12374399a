namespace SoltaRix.Helpers
{
    public delegate void CallBackPreviewImage2();
}
