/*
 * Holds a file's name, version and path, plus an optional FileInfo and FileVersionInfo that only
 * the class itself can set, and turns them into text. ToString builds that text from format
 * strings looked up by number through StringResolver: name and version always come first, then
 * either the raw path or the FileInfo text with the product version.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal class FileRecord
{
    private string name;

    private string version;

    private string filePath;

    private FileInfo file;

    private FileVersionInfo versionInfo;

    public string Name
    {
        get
        {
            return name;
        }
        private set
        {
            name = value;
        }
    }

    public string Version
    {
        get
        {
            return version;
        }
        private set
        {
            version = value;
        }
    }

    public string FilePath
    {
        get
        {
            return filePath;
        }
        private set
        {
            filePath = value;
        }
    }

    public FileInfo File
    {
        get
        {
            return file;
        }
        private set
        {
            file = value;
        }
    }

    public FileVersionInfo VersionInfo
    {
        get
        {
            return versionInfo;
        }
        private set
        {
            versionInfo = value;
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Name and Version are written even when null, since AppendFormat renders a null argument
        // as empty text.
        stringBuilder.AppendFormat(StringResolver.GetString(16145), Name, Version);
        // The stored path string is used only when no FileInfo is held, so a record without
        // FileInfo never shows a product version.
        if (File == null)
        {
            stringBuilder.AppendFormat(StringResolver.GetString(16155), FilePath);
        }
        else
        {
            if (File != null)
            {
                stringBuilder.AppendFormat(StringResolver.GetString(16155), File.ToString());
            }
            // VersionInfo can be null even when File is set; the product version is then left out.
            if (VersionInfo != null)
            {
                stringBuilder.AppendFormat(StringResolver.GetString(16130), VersionInfo.ProductVersion);
            }
        }
        return stringBuilder.ToString();
    }
}
