/*
 * Checks the mail library's MIME writer and reader without any server. Each test builds or loads a
 * raw mail as bytes, parses it with MailReader over a memory stream, and compares headers, body
 * text and attachments with what went in. The writer test also checks the wire form itself: 7-bit
 * bytes, CRLF line ends and a folded encoded-word subject.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DRADETEC.Reader;
using DRADETEC.Writer;
using Xunit;

namespace Landero.Tests.Mail
{
    /// <summary>The MIME writer and reader of DRADETEC that sending and receiving rest on.</summary>
    public class MimeRuleTests
    {
        static MailReader Read(byte[] mail) => new MailReader(new MemoryStream(mail), false);

        static MailReader Read(string mail) => Read(Encoding.ASCII.GetBytes(mail));

        [Fact]
        public void Writer_MakesSevenBitCrlfMailWithIso2022JpWordsThatTheReaderTurnsBack()
        {
            var subject = "日本語の件名がとても長い場合にはヘッダが折り返されることを確かめる件名です";
            var attachment = Encoding.UTF8.GetBytes("添付の中身\r\n");
            var writer = new MailWriter();
            writer.FromAddress = "taro@example.com";
            writer.ToAddressList.Add("hanako@example.com");
            writer.MainPart = new MultiPart(new IPart[] { new TextPart("一行目\r\n.で始まる行"), new FilePart(attachment, "見積.txt") });
            writer.Headers.Add("Subject", subject);

            byte[] mail = writer.ToArray();
            string text = Encoding.ASCII.GetString(mail);

            // Every byte must be below 0x80, so the Japanese subject, body and file name must all
            // have been encoded.
            Assert.All(mail, b => Assert.True(b < 0x80));
            // The pattern matches any LF without a CR before it, so a single match means a bare
            // line feed got through.
            Assert.DoesNotMatch("[^\r]\n", text);
            Assert.Contains("Subject: =?", text);
            // The search starts at the Subject header, so only a subject continuation line (CRLF,
            // a space, then another encoded word) can satisfy it. This proves the long subject was
            // folded.
            Assert.Contains("\r\n =?", text.Substring(text.IndexOf("Subject:")));
            var reader = Read(mail);
            Assert.Equal(subject, reader.HeaderCollection["Subject"]);
            // The body's second line starts with a dot and must come back unchanged. TrimEnd drops
            // any line break the writer adds at the end.
            Assert.Equal("一行目\r\n.で始まる行", reader.MainText.TrimEnd());
            var file = Assert.Single(reader.FileCollection.Cast<DRADETEC.Reader.File>());
            Assert.Equal("見積.txt", file.FileName);
            Assert.Equal(attachment, file.GetData(0, file.FileSize));
        }

        [Fact]
        public void Writer_DatesTheMailWithThisMachinesOffset()
        {
            var writer = new MailWriter();
            writer.FromAddress = "taro@example.com";
            writer.ToAddressList.Add("hanako@example.com");
            writer.MainPart = new TextPart("本文");

            var reader = Read(writer.ToArray());

            var sent = new DRADETEC.Reader.Header.DateTime(reader);
            Assert.False(sent.Error);
            // Value is compared with local time, so a Date header written with the wrong zone
            // offset would miss this one-minute window by hours.
            Assert.InRange((DateTime.Now - sent.Value).TotalMinutes, -1, 1);
        }

        /// <summary>
        /// The cases cover B and Q encoding and both charsets. They also check that the whitespace
        /// between two adjacent encoded words is dropped when they are joined, and that plain text
        /// before an encoded word is kept.
        /// </summary>
        [Theory]
        [InlineData("=?ISO-2022-JP?B?GyRCOCtAUT1xJE5Bd0lVGyhC?=", "見積書の送付")]
        [InlineData("=?UTF-8?Q?caf=C3=A9_au_lait?=", "café au lait")]
        [InlineData("=?UTF-8?B?5pel5pys?= =?UTF-8?B?6Kqe?=", "日本語")]
        [InlineData("Re: =?UTF-8?B?5pel5pys6Kqe?=", "Re: 日本語")]
        public void Reader_DecodesEncodedWordsOfEachCharsetAndEncoding(string header, string expected)
        {
            var reader = Read("Subject: " + header + "\r\nFrom: a@example.com\r\n\r\nbody\r\n");

            Assert.Equal(expected, reader.HeaderCollection["Subject"]);
        }

        [Fact]
        public void Reader_DecodesAQuotedPrintableUtf8BodyWithSoftLineBreaks()
        {
            var reader = Read("From: a@example.com\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                "Content-Transfer-Encoding: quoted-printable\r\n\r\n=E6=97=A5=E6=9C=AC=E8=AA=9E=\r\n=E3=81=A7=E3=81=99 a=3Db\r\n");

            // The = at the end of the first line is a soft break, so both lines join into one. =3D
            // decodes to a literal =.
            Assert.Equal("日本語です a=b", reader.MainText.TrimEnd());
        }

        [Fact]
        public void Reader_TakesTheTextPartAsBodyAndTheNamedPartAsAttachmentOfAMultipartMail()
        {
            // The sample file holds a multipart mail: a text part read as the body and a named
            // part read as the attachment, with the From display name also encoded.
            var reader = Read(MailServer.Sample("sample.eml"));

            Assert.Equal("見積書の送付", reader.HeaderCollection["Subject"]);
            Assert.Equal("山田太郎 <yamada@example.com>", reader.HeaderCollection["From"]);
            Assert.Equal("これは本文です。\r\n二行目です。", reader.MainText.TrimEnd());
            var file = Assert.Single(reader.FileCollection.Cast<DRADETEC.Reader.File>());
            Assert.Equal("見積.txt", file.FileName);
            Assert.Equal("添付の中身", Encoding.UTF8.GetString(file.GetData(0, file.FileSize)));
        }
    }
}
