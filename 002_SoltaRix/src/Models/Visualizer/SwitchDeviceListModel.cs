/*
 * A plain data carrier with auto-properties, so assigning them raises no change notifications.
 */
namespace SoltaRix.Models.Visualizer
{
    public class SwitchDeviceListModel
    {
        public SoltaRix.Enums.VideoManager.DeviceListModelEnum ModelEnum { get; set; }
        public SoltaRix.Models.Navigation.ToolBarParameterModel ToolBarParameter { get; set; }
        public bool IsAbortThread { get; set; }
    }
}
