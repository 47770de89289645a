/*
 * Host contract for a video file list: loading box, message box, delete confirmation and a
 * parameterless completion event.
 */
using System;

namespace SydaTia
{
    public interface IVideoFileListControlContainer
    {
        void ShowLoadingBox();

        void HideLoadingBox();

        void ShowMessageBox(string content, string description);

        void ShowDelVideoFileConfirm(string fullName);

        event Action DelVideoFileFinsihed;
    }
}
