using SharpBoy.GBMachine;

namespace SharpBoy.xdPlugins
{
    /// <summary>
    /// The camera cartridge plug-in; the machine only makes one.
    /// </summary>
    public class GBCamera
    {
        public GBCamera(Machine M)
        {
        }
    }
}
