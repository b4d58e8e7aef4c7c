namespace DRADETEC.Reader
{
  using System;
  using System.IO;
  using System.Text;
  using DRADETEC.Reader.Header;
  using DRADETEC.Transfer;

  /// <summary>
  /// Represents the main mail object.
  /// </summary>
  public class MailReader
  {
    #region Fileds

    private readonly bool _noBodyRead;

    private readonly PartCollection _parts = new PartCollection();

    private readonly HeaderCollection _headers = new HeaderCollection();

    private File _binaryMainData;

    private string _textEncodeCharset;

    private ContentType _contentType;

    private byte[] _mainData;

    #endregion // Fields

    #region Properties

    /// <summary>
    /// Gets or sets the main text`s encode charset.
    /// </summary>
    public string EncodeCharset
    {
      get { return _textEncodeCharset; }
      set { _textEncodeCharset = value; }
    }

    /// <summary>
    /// Gets Content-Type header information as content type.
    /// </summary>
    /// <remarks>
    /// Is an internal usage.
    /// </remarks>
    public ContentType ContentType
    {
      get { return _contentType; }
      private set { _contentType = value; }
    }

    /// <summary>
    /// Gets the main text`s data.
    /// </summary>
    public string MainText
    {
      get
      {
        MailReader reader = FirstTextPart;

        // With no text part, or no decoded data, the result is an empty string.
        return reader?.MainData != null
                 ? ReaderStub.DecodeText(reader.EncodeCharset, reader.MainData) : string.Empty;
      }
    }

    /// <summary>
    /// Gets the main text`s binary array.
    /// </summary>
    public byte[] MainData
    {
      get { return _mainData; }
      private set { _mainData = value; }
    }

    /// <summary>
    /// Gets the file collection.
    /// </summary>
    public FileCollection FileCollection
    {
      get
      {
        // In header-only mode this returns null, not an empty collection. FileCount makes no such
        // check.
        if (_noBodyRead)
        {
          return null;
        }

        var collection = new FileCollection();


        // Only multipart mail gathers files from its parts. This reader's own file is added after
        // them.
        if (this.ContentType.Types == ContentType.MIMETypes.Multipart)
        {
          collection.AddFile(this.PartCollection.Files);
        }

        if (_binaryMainData != null)
        {
          collection.AddFile(_binaryMainData);
        }

        return collection;
      }
    }

    /// <summary>
    /// Gets the count of files that is include in.
    /// </summary>
    public int FileCount
    {
      get
      {
        var count = 0;

        if (this.ContentType.Types == ContentType.MIMETypes.Multipart)
        {
          count += PartCollection.FileCount;
        }

        if (_binaryMainData != null)
        {
          count++;
        }

        return count;
      }
    }

    /// <summary>
    /// Gets the part collection of mail.
    /// </summary>
    public PartCollection PartCollection => _parts;

    /// <summary>
    /// Gets the header collection of mail.
    /// </summary>
    public HeaderCollection HeaderCollection => _headers;

    /// <summary>
    /// Gets the main text part.
    /// </summary>
    public MailReader FirstTextPart
    {
      get
      {
        if (this.ContentType.Types == ContentType.MIMETypes.Multipart)
        {
          return PartCollection.FirstTextPart;
        }

        // A non-multipart reader is its own text part only when its body was decoded. Stored files
        // and header-only reads leave MainData null.
        return MainData != null ? this : null;
      }
    }
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MailReader"/> class.
    /// </summary>
    /// <param name="fileName">
    /// Is the email name.
    /// </param>
    public MailReader(string fileName)
      : this(fileName, false)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="MailReader"/> class.
    /// </summary>
    /// <param name="fileName">
    /// Is the email name.
    /// </param>
    /// <param name="noBodyRead">
    /// Is a value that determine the object don`t riad the mail body.
    /// </param>
    public MailReader(string fileName, bool noBodyRead)
    {
      // Check existing e-mail...
      if (System.IO.File.Exists(fileName))
      {
        // Open stream...
        var streamRead = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        // This must be set before ReadBody, because ReadBody decides from it whether to keep the
        // body.
        _noBodyRead = noBodyRead;
        ReadHeader(streamRead);
        ReadBody(streamRead);
        streamRead.Close();
      }
      else
      {
        // With no file, no headers are read, but a content type is still created so that members
        // reading ContentType.Types can run.
        ContentType = new ContentType(this);
      }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="MailReader"/> class.
    /// </summary>
    /// <param name="stream">
    /// Is the email stream.
    /// </param>
    public MailReader(Stream stream) : this(stream, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MailReader"/> class.
    /// </summary>
    /// <param name="stream">
    /// Is the email stream.
    /// </param>
    /// <param name="noBodyRead">
    /// Is a value that determine the object don`t riad the mail body.
    /// </param>
    public MailReader(Stream stream, bool noBodyRead)
    {
      _noBodyRead = noBodyRead;
      ReadHeader(stream);
      ReadBody(stream);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Prepares the mail body to read.
    /// </summary>
    /// <param name="streamBefore">
    /// Is the before stream body.
    /// </param>
    private void ReadBody(Stream streamBefore)
    {
      // This is built only after ReadHeader has filled the header collection, because both
      // constructors read the header before the body.
      this.ContentType = new ContentType(this);

      switch (ContentType.Types)
      {
        case ContentType.MIMETypes.Application:
        case ContentType.MIMETypes.Image:
        case ContentType.MIMETypes.Audio:
        case ContentType.MIMETypes.Video:
        case ContentType.MIMETypes.Model:
        case ContentType.MIMETypes.Unsupporting:

          // Create file...
          if (!_noBodyRead)
          {
            CreateFile(streamBefore);
          }
          else
          {
            // In header-only mode the body goes to SpaceProvider, which does nothing with it.
            SpaceProvider(streamBefore);
          }

          break;

        case ContentType.MIMETypes.Text:
        case ContentType.MIMETypes.Message:

          if (!_noBodyRead)
          {
            // Parse content...

            // Check be a mail body...
            string contentDisposition = HeaderCollection["Content-Disposition"];

            // Text or message parts whose disposition starts with "attachment" are kept as files,
            // not as the mail body. The check is case-sensitive.
            if (contentDisposition != null && contentDisposition.StartsWith("attachment"))
            {
              // it is an attachment, it store to file object...

              // Create file...
              CreateFile(streamBefore);
            }
            else
            {
              // it is a mail body, it stores to mail object...

              // Parse...
              ContentParse(streamBefore);
            }
          }
          else
          {
            this.SpaceProvider(streamBefore);
          }

          break;

        case ContentType.MIMETypes.Multipart:

          MultipartParse(streamBefore);

          break;
      }
    }

    /// <summary>
    /// It parses the multipart of content.
    /// </summary>
    /// <param name="stream">
    /// Is the source stream.
    /// </param>
    private void MultipartParse(Stream stream)
    {
      // The delimiter is the Content-Type boundary with two leading hyphens; a boundary of "abc"
      // gives the bytes "--abc".
      var boundary = Encoding.ASCII.GetBytes($"--{ContentType.Boundary}");
      // The first extracted segment is parsed as this reader's own content. Each later segment
      // becomes a child reader that keeps the same header-only flag.
      var extractor = new BoundaryReader(stream);

      // Read head...
      this.ContentParse(extractor.read(boundary));

      // Read body...
      while (stream.Position < stream.Length && extractor.End)
      {
        // Generate new part...
        var part = new MailReader(extractor.read(boundary), this._noBodyRead);
        // Parts are added in the order they appear in the stream.
        PartCollection.AddPart(part);
      }
    }

    /// <summary>
    /// Provide space, if does need to reads. 
    /// </summary>
    /// <param name="streamBefore">
    /// Is a before reserved stream.
    /// </param>
    private void SpaceProvider(Stream streamBefore)
    {
    }

    /// <summary>
    /// Parses mail content.
    /// </summary>
    /// <param name="streamBefore">
    /// Is a before reserved stream.
    /// </param>
    private void ContentParse(Stream streamBefore)
    {
      ITransferEncoding transfer;

      // Templorany parser...
      switch (ContentType.Encoding.ToLower())
      {
        // The encoding name is lowercased first, so "Base64" and "BASE64" both choose
        // Base64Encoding.
        case "8bit":

          transfer = new EightBitEncoding();
          break;

        case "7bit":

          transfer = new NullEncoding();
          break;

        case "quoted-printable":

          transfer = new QuotedPrintableEncoding();
          break;

        case "base64":

          transfer = new Base64Encoding();
          break;
        // Unrecognised transfer encodings pass the bytes through unchanged, as 7bit does.
        default:
          transfer = new NullEncoding();
          break;
      }

      var readMainBytes = new BinaryReader(streamBefore);
      this.MainData = transfer.Decode(readMainBytes.ReadBytes((int)readMainBytes.BaseStream.Length));
      this.EncodeCharset = ContentType.Charset;
    }

    /// <summary>
    /// Link file to mail data.
    /// </summary>
    /// <param name="streamBefore">
    /// Is the file stream.
    /// </param>
    private void CreateFile(Stream streamBefore)
    {
      _binaryMainData = new File(streamBefore, ContentType);
    }

    /// <summary>
    /// Prepares the mail header to read.
    /// </summary>
    /// <param name="baseStream">
    /// Is the source stream.
    /// </param>
    private void ReadHeader(Stream baseStream)
    {
      var extractor = new BoundaryReader(baseStream);
      StreamReader reader = new StreamReader(extractor.readToEnd());

      HeaderString header = null;

      // Read one line of stream...
      while (reader.Peek() != -1)
      {
        string text = reader.ReadLine();

        // Blank lines are skipped; they do not end the loop.
        if (text.Length <= 0)
        {
          continue;
        }

        // A line starting with a tab or space continues the previous header. Such a line before
        // any header has nothing to join and is dropped.
        if (text[0] == '\t' || text[0] == ' ')
        {
          if (header != null)
          {
            // Its a simiular of last line, add to header...
            header.AppendLine(text);
          }
        }
        else
        {
          // Check before header, and add it to collection...
          if (header != null)
          {
            // A header is complete only when the next non-continuation line starts, so it is
            // stored then.
            this.HeaderCollection.AddHeader(header);
          }

          // Create a new header...
          header = new HeaderString(text);
        }
      }

      // Last header add to collection...
      if (header != null)
      {
        // The last header has no following line to trigger storing, so it is added here.
        this.HeaderCollection.AddHeader(header);
      }
    }
    #endregion
  }
}
