namespace SoltaRix.Helpers
{
    public delegate void KeyReceptHandler();
}
