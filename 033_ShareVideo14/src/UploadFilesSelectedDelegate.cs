/*
 * Callback that receives the selected files as a string array.
 */
using System;

namespace ShareVideo14
{
    public delegate void UploadFilesSelectedDelegate(String[] selectdFiles);
}
