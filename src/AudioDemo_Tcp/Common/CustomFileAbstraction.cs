using System;

using System;
using System.IO;

namespace AudioDemo_Tcp.Common
{
    public class CustomFileAbstraction : TagLib.File.IFileAbstraction
    {
        private string _name;
        private FileStream _stream;

        public CustomFileAbstraction(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new ArgumentNullException("This filePath parameter is invalid.");
            }

            _name = filePath;
            // The handle is opened read-write at construction and held until CloseStream disposes
            // it.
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

        public Stream WriteStream
        {
            get { return _stream; }
        }

        /// <summary>
        /// Disposing either property closes the one shared stream, and a repeated Dispose does
        /// nothing.
        /// </summary>
        public void CloseStream(Stream stream)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
