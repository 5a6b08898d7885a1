/*
 * Gives TagLib a file-backed stream source. The constructor checks that the path exists and opens
 * a single FileStream, which both ReadStream and WriteStream return. CloseStream disposes whatever
 * stream TagLib hands back, and WriteStream reopens the file once that stream is disposed.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using TagLib;
using TagLib.Flac;
using TagLib.Id3v1;
using TagLib.Id3v2;
using Tag = TagLib.Id3v2.Tag;
using AudioDemo_Tcp.Common;

namespace TcpDemo
{
    public class CustomFileAbstraction : TagLib.File.IFileAbstraction
    {
        private string _name;
        private FileStream _stream;

        public CustomFileAbstraction(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                throw new FileNotFoundException("This filePath parameter is invalid.", filePath);
            }

            _name = filePath;
            // With only a FileMode given, the stream opens for read and write access, so the same
            // stream can also serve WriteStream.
            _stream = new FileStream(filePath, FileMode.Open);
        }

        public string Name
        {
            get { return _name; }
        }

        public Stream ReadStream
        {
            get { return _stream; }
        }

        /// <summary>
        /// Returns the same stream as ReadStream, so reads and writes share one position. It is
        /// opened again when CloseStream has disposed it after a read.
        /// </summary>
        public Stream WriteStream
        {
            get
            {
                // A disposed FileStream reports CanRead as false, which is how an earlier
                // CloseStream is detected here.
                if (!_stream.CanRead)
                {
                    _stream = new FileStream(_name, FileMode.Open);
                }
                return _stream;
            }
        }

        public void CloseStream(Stream stream)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
