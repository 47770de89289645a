/*
 * Contract for controls that expose a single parameterless Init method.
 */
namespace SydaTia.Controls {
    internal interface IControlBase {
        void Init();
    }
}
