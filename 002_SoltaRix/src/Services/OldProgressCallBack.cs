namespace SoltaRix.Services
{
    public delegate void OldProgressCallBack();
}
