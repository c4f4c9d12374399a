namespace SoltaRix.Services
{
    public delegate void ProgressCallBack();
}
