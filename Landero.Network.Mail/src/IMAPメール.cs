/*
 * Wraps one received message as a read-only メール. A MailReader parses the headers, main text, date
 * and attachments, and the whole raw message is also copied into memory so 保存 can write it back
 * out. A message can come from IMAP server data through ToIMAPメール, from a file, or from a stream.
 * Only the IMAP form keeps a server handle, so only it can be deleted. Subject, sender and
 * recipients are read straight from the parsed headers, and every setter throws.
 */
using System;
using System.IO;
using DRADETEC.Net;
using DRADETEC.Reader;
using DRADETEC.Reader.Header;

namespace Landero.Network.Mail
{
    [種類(DocUrl = "/network/mail/receivemail.htm")]
    /// <summary>
    /// 受信メール
    /// </summary>
    public class IMAPメール : メール
    {
        /// <summary>
        /// This is null for messages built from a file or stream; 削除 relies on that.
        /// </summary>
        private MailData_Imap mail;
        private FileCollection files;
        private HeaderCollection header;
        private MailReader mailreader;
        private byte[] data;
        private String[] To, Cc, Bcc;
        private System.DateTime datetime;

        private IMAPメール(MailData_Imap mailData)
        {
            mail = mailData;
            mailreader = new MailReader(mailData.DataStream, false);
            // setHeader reads from mailreader, so it must run after the reader is created.
            setHeader();
            
            this.files = mailreader.FileCollection;
            // DataStream gives a new stream on each call, so the raw copy reads from the start; the
            // length cast to int limits a message to 2 GB.
            using (BinaryReader txtReader = new BinaryReader(mailData.DataStream))
            {
                data = txtReader.ReadBytes((int)mailData.DataStream.Length);
            }
        }

        public IMAPメール(String filename)
        {
            mail = null;
            mailreader = new MailReader(filename, false);
            setHeader();

            this.files = mailreader.FileCollection;
            // The file is opened a second time for the raw copy, and the BinaryReader closes it
            // when the using block ends.
            Stream sr = File.OpenRead(filename);
            using (BinaryReader br = new BinaryReader(sr))
            {
                data = br.ReadBytes((int)sr.Length);
            }
        }

        public IMAPメール(Stream stream)
        {
            mail = null;
            mailreader = new MailReader(stream, false);
            setHeader();

            this.files = mailreader.FileCollection;
            // The MailReader has already read the stream, so it is rewound before the raw copy.
            // The stream must be seekable, and the BinaryReader closes it afterwards.
            stream.Position = 0;
            using (BinaryReader br2 = new BinaryReader(stream))
            {
                data = br2.ReadBytes((int)stream.Length);
            }
        }

        private void setHeader()
        {
            header = mailreader.HeaderCollection;
            // The send date comes from the reader's Date header parser rather than from the header
            // collection.
            datetime = (new DRADETEC.Reader.Header.DateTime(mailreader)).Value;

            // Missing headers leave the recipient arrays null, not empty; the lists are split as
            // 受信メール splits them.
            if (header["To"] != null) To = 受信メール.SplitAddresses(header["To"]);
            if (header["Cc"] != null) Cc = 受信メール.SplitAddresses(header["Cc"]);
            if (header["Bcc"] != null) Bcc = 受信メール.SplitAddresses(header["Bcc"]);
        }

        /// <summary>
        /// Header and body must both load before the message is built, or a LanderoException is
        /// thrown.
        /// </summary>
        internal static IMAPメール ToIMAPメール(MailData_Imap mail)
        {
            if (!mail.ReadHeader())
                throw new LanderoException("メールのヘッダ情報を取得できません。サーバへ接続されていない可能性があります。");
            if (!mail.ReadBody())
                throw new LanderoException("メール本文を取得できません。サーバへ接続されていない可能性があります。");

            return new IMAPメール(mail);
        }

        [自分("を")]
        public bool 削除()
        {
            // A message loaded from a file or stream has no server copy, so deleting it reports
            // false instead of throwing.
            if (mail == null)
            {
                return false;
            }

            return mail.Delete();
        }

        [自分("を")]
        public void 保存([へ]String ファイル名,IScope scope)
        {
            // The scope must allow writing to the path before the file is created. FileMode.Create
            // overwrites any existing file with the raw bytes.
            scope.Demand(ファイル名, FileAccess.Write);
            FileStream fs = new FileStream(ファイル名, FileMode.Create);
            fs.Write(data, 0, data.Length);
            fs.Close(); 
        }

        [動詞("取得")]
        [自分("から")]
        [補語("ヘッダ情報を")]
        public String ヘッダ情報を取得([という]String ヘッダ名)
        {
            return header[ヘッダ名]; 
        }

        public override string 件名
        {
            get
            {
                return header["Subject"];
            }
            set
            {
                // Received messages are read-only, and every setter here throws this same
                // exception.
                throw new LanderoException("設定できません。");
            }
        }

        public override string 本文
        {
            get
            {
                return mailreader.MainText;
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public override string 差出人
        {
            get
            {
                return header["From"];
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public override string[] 宛先
        {
            get
            {
                // This is null rather than empty when the message had no To header; the same holds
                // for Cc and Bcc below.
                return To;
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public override string[] CC宛先
        {
            get
            {
                return Cc;
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public override string[] BCC宛先
        {
            get
            {
                return Bcc;
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public override System.DateTime 送信日
        {
            get
            {
                return datetime;
            }
            set
            {
                throw new LanderoException("設定できません。");
            }
        }

        public 添付ファイル[] 添付ファイル一覧
        {
            get
            {
                // When the reader produced no collection the result is null. Otherwise each entry
                // is wrapped in order, so an empty collection gives an empty array.
                if (files == null) return null;
                添付ファイル[] f = new 添付ファイル[files.Count];
                for (int i = 0; i < files.Count; i++)
                {
                    f[i] = new 添付ファイル(files[i]);
                }
                return f;
            }
        }
    }
}
