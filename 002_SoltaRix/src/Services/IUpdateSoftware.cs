using System;

namespace SoltaRix.Services
{
    /// <summary>
    /// Looks for a newer version of the program and offers it.
    /// </summary>
    public interface IUpdateSoftware
    {
        void CheckAutoUpdate(IntPtr ownerHandle, bool isAuto);
    }
}
