/*
 * Writes and reads two binary record layouts with BinaryWriter and BinaryReader. One is a file
 * header: a start marker, a version byte, a property count, and seven label-tagged values. The
 * other is a fixed-size task record. Each Serialize and Unserialize pair must handle fields in the
 * same order, because reading relies on stream position, checked only by the marker and the
 * labels. Every method returns how far it moved the stream, or 0 when anything throws, and
 * IsFileThisType uses that 0 to reject a stream. The two record classes hold the fields and
 * provide value equality and ordering over them.
 */
using System;
using System.IO;

namespace UEIPVer2
{
    /// <summary>
    /// Holds no state of its own; its methods read only the constants below and the records and
    /// streams passed to them.
    /// </summary>
    public class UEIPSerializeUtils
    {
        /// <summary>
        /// Written after the version byte and required exactly on read, so it must match the seven
        /// label/value pairs written below, or every file fails Unserialize.
        /// </summary>
        private const byte NUM_EXTRA_FILE_HDR_PROPS = 7;

        /// <summary>
        /// Each label is written in BinaryWriter's length-prefixed string form just before its
        /// value. Unserialize checks it with ReadString before reading that value, so renaming a
        /// label makes previously written files unreadable.
        /// </summary>
        private const string EXTRA_USER_ID_LABEL        = @"uid";
        private const string EXTRA_APP_ID_LABEL         = @"appid";
        private const string EXTRA_APP_VER_LABEL        = @"appver";
        private const string EXTRA_APP_FIRST_RUN_LABEL  = @"appfirstrun";
        private const string EXTRA_SUITE_TLA_LABEL      = @"suitetla";
        private const string EXTRA_SUITE_VER_LABEL      = @"suitever";
        private const string EXTRA_BUILD_LANG_LABEL     = @"buildlang";

        /// <summary>
        /// Writes the header in a fixed order and returns the change in stream position. With empty
        /// strings and one-byte characters, the default 16-byte marker gives 16 + version 1 + count
        /// 1 + labels (4+6+7+12+9+9+10 = 57) + GUID 16 + time 8 + five one-byte empty strings 5 =
        /// 104 bytes.
        /// </summary>
        public long Serialize(UEIPFileHdr rec, BinaryWriter bw)
        {
            // The byte count is the difference in Position, so the stream must report its
            // position.
            long startPosition = bw.BaseStream.Position;
            long numBytes = 0;
            
            try
            {
                //Write File Header start.
                bw.Write(rec.Header_Start);
                
                //Write File Version.
                bw.Write(rec.Header_Version);

                //Write number of extra props.
                bw.Write(NUM_EXTRA_FILE_HDR_PROPS);

                //Write user id
                bw.Write(EXTRA_USER_ID_LABEL);
                // The round trip gives the same 16 bytes as Guid.ToByteArray. They are written raw
                // with no length prefix, so the reader must take exactly 16.
                byte[] ID = new Guid(rec.User_ID.ToByteArray()).ToByteArray();   //Avoid Endianness issues.
                bw.Write(ID);

                //Write App Name/ID
                bw.Write(EXTRA_APP_ID_LABEL);
                // Writing a null string throws, and the catch below turns that into a return of 0.
                bw.Write(rec.App_ID);

                //Write App Version.
                bw.Write(EXTRA_APP_VER_LABEL);
                bw.Write(rec.App_Version);

                //Write App First Run DateTime.
                bw.Write(EXTRA_APP_FIRST_RUN_LABEL);
                // ToBinary packs the ticks and the DateTimeKind into one Int64, which Unserialize
                // reverses with FromBinary.
                bw.Write(rec.App_First_Run.ToBinary());

                //Write Suite TLA.
                bw.Write(EXTRA_SUITE_TLA_LABEL);
                bw.Write(rec.Suite_TLA);

                //Write Suite Version.
                bw.Write(EXTRA_SUITE_VER_LABEL);
                bw.Write(rec.Suite_Version);

                //Write Build Lang.
                bw.Write(EXTRA_BUILD_LANG_LABEL);
                bw.Write(rec.Build_Lang);
                
                //Calculate number of bytes written.
                numBytes = bw.BaseStream.Position - startPosition;
            }
            catch (Exception)
            {
                // Any exception reports 0, even if part of the header already reached the stream.
                numBytes = 0;
            }
            
            return numBytes;
        }

        /// <summary>
        /// Reads a header in Serialize's order into rec and returns the bytes consumed, or 0 on the
        /// first mismatch or read error. rec must already hold the expected start marker, because
        /// its length sets how many bytes are read and its content is what they are checked
        /// against. On failure the stream stays wherever reading stopped, and rec keeps any fields
        /// already set.
        /// </summary>
        public long Unserialize(UEIPFileHdr rec, BinaryReader br)
        {
            long startPosition = br.BaseStream.Position;
            long numBytes = 0;

            try
            {
                //Read File Header Start.
                byte[] thisHeader = br.ReadBytes(rec.Header_Start.GetLength(0));

                //Compare Headers.
                if(System.Convert.ToBase64String(thisHeader) != System.Convert.ToBase64String(rec.Header_Start))
                {
                    // Comparing Base64 text compares the two arrays by content. A short read near
                    // the end of the stream returns fewer bytes, so it also fails here.
                    throw new Exception();
                }
                
                //Read File Version. 
                rec.Header_Version = br.ReadByte();

                //Read number of extra parameters.
                byte numExtraProps = br.ReadByte();
                
                // The version byte is accepted as read, but the property count must be exactly
                // seven.
                if (numExtraProps != NUM_EXTRA_FILE_HDR_PROPS)
                {
                    throw new Exception();
                }

                //Read user id
                if (br.ReadString() != EXTRA_USER_ID_LABEL)
                {
                    // Each label must match exactly and in this order before its value is read, so
                    // a reordered or renamed field fails at this point.
                    throw new Exception();
                }
                // Only the length of this array, 16, is used: it fixes how many bytes form the
                // GUID.
                byte[] ID = new Guid(rec.User_ID.ToByteArray()).ToByteArray();   //Avoid Endianness issues.
                // If fewer than 16 bytes remain, ReadBytes returns a shorter array, the Guid
                // constructor throws, and the method returns 0.
                rec.User_ID = new Guid(br.ReadBytes(ID.Length));
                
                //Read App Name/ID
                if (br.ReadString() != EXTRA_APP_ID_LABEL)
                {
                    throw new Exception();
                }
                // ReadString reads a length-prefixed string and throws at the end of the stream,
                // which the catch turns into 0.
                rec.App_ID = br.ReadString();
                
                //Read App Version.
                if (br.ReadString() != EXTRA_APP_VER_LABEL)
                {
                    throw new Exception();
                }
                rec.App_Version = br.ReadString();

                //Read App First Run DateTime.
                if (br.ReadString() != EXTRA_APP_FIRST_RUN_LABEL)
                {
                    throw new Exception();
                }
                rec.App_First_Run = DateTime.FromBinary(br.ReadInt64());
                
                //Read Suite TLA.
                if (br.ReadString() != EXTRA_SUITE_TLA_LABEL)
                {
                    throw new Exception();
                }
                rec.Suite_TLA = br.ReadString();
                
                //Read Suite Version.
                if (br.ReadString() != EXTRA_SUITE_VER_LABEL)
                {
                    throw new Exception();
                }
                rec.Suite_Version = br.ReadString();
                
                //Read Build Lang.
                if (br.ReadString() != EXTRA_BUILD_LANG_LABEL)
                {
                    throw new Exception();
                }
                rec.Build_Lang = br.ReadString();
                
                //Calculate number of bytes read.
                numBytes = br.BaseStream.Position - startPosition;
            }
            catch (Exception)
            {
                numBytes = 0;
            }

            return numBytes;
        }

        /// <summary>
        /// Reports whether the stream starts with a readable header. It seeks to the start, parses
        /// into a scratch header that carries the default marker, and checks for a nonzero byte
        /// count. The stream is rewound to position 0 whether the check passes or fails, and a
        /// stream that cannot seek yields false.
        /// </summary>
        public bool IsFileThisType(BinaryReader br)
        {
            bool val = true;

            //Test if its this file type.
            try
            {
                br.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                UEIPFileHdr tempFileHdr = new UEIPFileHdr();
                long curPos = Unserialize(tempFileHdr, br);
                br.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                // Unserialize catches its own errors and returns 0, so this count, not an
                // exception, normally decides the result.
                val = (curPos != 0) ? true : false;
            }
            catch (Exception)
            {
                val = false;
            }

            //Return to start of file.
            try
            {
                // Done again so the rewind still happens when parsing or the earlier seek threw.
                br.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            }
            catch (Exception)
            {
                val = false;
            }

            return val;
        }

        /// <summary>
        /// Writes a task record of fixed length: version 1 + GUID 16 + time 8 + action 1 + count 1
        /// = 27 bytes, returned as the count, or 0 if a write throws. No marker or labels are
        /// written, so reading relies on position alone.
        /// </summary>
        public long Serialize(UEIPTaskRec rec, BinaryWriter bw)
        {
            long startPosition = bw.BaseStream.Position;
            long numBytes = 0;

            try
            {
                //Write File Header Version
                bw.Write(rec.Header_Version);

                //Write task id
                byte[] ID = new Guid(rec.Task_ID.ToByteArray()).ToByteArray();   //Avoid Endianness issues.
                bw.Write(ID);

                //Write task date/time.
                bw.Write(rec.Task_Time.ToBinary());
                
                //Write task action.
                bw.Write(rec.Task_Action);
                
                //Write num extra task properties.
                bw.Write(rec.Num_Extra_Task_Props);

                //Calculate number of bytes written.
                numBytes = bw.BaseStream.Position - startPosition;
            }
            catch (Exception)
            {
                numBytes = 0;
            }

            return numBytes;
        }

        /// <summary>
        /// Reads the 27-byte layout written above into rec. The action byte and the extra-property
        /// count must both be 0. A record serialized with any other value there, or a short stream,
        /// returns 0, leaving rec partly filled and the stream past the bytes already read.
        /// </summary>
        public long Unserialize(UEIPTaskRec rec, BinaryReader br)
        {
            long startPosition = br.BaseStream.Position;
            long numBytes = 0;
            
            try
            {
                
                //Read File Header Version
                rec.Header_Version = br.ReadByte();
                
                //Read task id
                byte[] ID = new Guid(rec.Task_ID.ToByteArray()).ToByteArray();   //Avoid Endianness issues.
                // The array length, 16, sets how many bytes are read; a short read makes the Guid
                // constructor throw.
                rec.Task_ID = new Guid(br.ReadBytes(ID.Length));

                //Read Task Date/Time.
                rec.Task_Time = DateTime.FromBinary(br.ReadInt64());

                //Read task action.
                rec.Task_Action = br.ReadByte();
                if(rec.Task_Action != 0)
                {
                    throw new Exception();
                }
                
                //Read num extra properties.
                rec.Num_Extra_Task_Props = br.ReadByte();
                if(rec.Num_Extra_Task_Props != 0)
                {
                    throw new Exception();
                }
                
                //Calculate number of bytes read.
                numBytes = br.BaseStream.Position - startPosition;
            }
            catch (Exception)
            {
                numBytes = 0;
            }

            return numBytes;
        }
    }

    /// <summary>
    /// Holds the header fields and provides value equality, hashing and ordering over every field
    /// except Header_Start, which none of those members read.
    /// </summary>
    public class UEIPFileHdr : IComparable<UEIPFileHdr>, IComparable, IEquatable<UEIPFileHdr>
    {
        #region --Data Fields--

        /// <summary>
        /// The expected start marker. Serialize writes it unchanged, and Unserialize compares
        /// incoming bytes against it, so readers pass in an instance that still holds it.
        /// </summary>
        private byte[] _Header_Start      = { 0x44, 0x62, 0x1f, 0x74, 0x42, 0x1f, 0x4a, 0x41, 0x1f, 0x6a, 0x1d, 0x4d, 0x79, 0x1d, 0x64, 0x50 };
        /// <summary>
        /// Defaults to 2; it is written out but not verified on read.
        /// </summary>
        private byte _Header_Version       = 2;
        private Guid _User_ID              = new Guid();
        /// <summary>
        /// The strings start empty rather than null, so a fresh header can be serialized and hashed
        /// without a null error.
        /// </summary>
        private String _App_ID             = String.Empty;
        private String _App_Version        = String.Empty;
        private DateTime _App_First_Run    = new DateTime();
        private String _Suite_TLA          = String.Empty;
        private String _Suite_Version      = String.Empty;
        private String _Build_Lang         = String.Empty;

        #endregion --Data Fields--

        #region --Properties--
        public byte[] Header_Start
        {
            get { return _Header_Start; }
            set { _Header_Start = value; }
        }
        public byte Header_Version
        {
            get { return _Header_Version; }
            set { _Header_Version = value; }
        }
        public Guid User_ID
        {
            get { return _User_ID; }
            set { _User_ID = value; }
        }
        public String App_ID
        {
            get { return _App_ID; }
            set { _App_ID = value; }
        }
        public String App_Version
        {
            get { return _App_Version; }
            set { _App_Version = value; }
        }
        public DateTime App_First_Run
        {
            get { return _App_First_Run; }
            set { _App_First_Run = value; }
        }
        public String Suite_TLA
        {
            get { return _Suite_TLA; }
            set { _Suite_TLA = value; }
        }
        public String Suite_Version
        {
            get { return _Suite_Version; }
            set { _Suite_Version = value; }
        }
        public String Build_Lang
        {
            get { return _Build_Lang; }
            set { _Build_Lang = value; }
        }
        #endregion --Properties--

        #region --Operators--

        /// <summary>
        /// Returns 0 for equal headers; otherwise returns the first nonzero field comparison from
        /// InternalCompare.
        /// </summary>
        public int CompareTo(UEIPFileHdr rhs)
        {
            if (Equals(rhs))
                return 0;
            else
                return InternalCompare(rhs);
        }

        /// <summary>
        /// Any argument that is not a UEIPFileHdr, null included, throws InvalidOperationException.
        /// </summary>
        int System.IComparable.CompareTo(Object rhs)
        {
            if (!(rhs is UEIPFileHdr))
                throw new InvalidOperationException("CompareTo: Not a UEIPFileHdr");

            return this.CompareTo((UEIPFileHdr)rhs);
        }

        public static bool operator <(UEIPFileHdr lhs, UEIPFileHdr rhs)
        {
            return (lhs.CompareTo(rhs) < 0);
        }

        public static bool operator >(UEIPFileHdr lhs, UEIPFileHdr rhs)
        {
            return (lhs.CompareTo(rhs) > 0);
        }

        public static bool operator ==(UEIPFileHdr lhs, UEIPFileHdr rhs)
        {
            return (lhs.Equals(rhs));
        }

        public static bool operator !=(UEIPFileHdr lhs, UEIPFileHdr rhs)
        {
            return (!lhs.Equals(rhs));
        }

        /// <summary>
        /// True only when every compared field matches; a null argument is never equal.
        /// </summary>
        public bool Equals(UEIPFileHdr rhs)
        {
            return !ReferenceEquals(rhs, null) && InternalCompare(rhs) == 0;
        }

        /// <summary>
        /// For arguments of other types, this falls back to Object.Equals, which is reference
        /// equality.
        /// </summary>
        public override bool Equals(Object rhs)
        {
            if (rhs is UEIPFileHdr)
                return Equals((UEIPFileHdr)rhs);
            else
                return base.Equals(rhs);
        }

        /// <summary>
        /// Adds the field hashes, so equal headers get equal hashes; the sum wraps on overflow in
        /// the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return Header_Version.GetHashCode()
                + User_ID.GetHashCode()
                + App_ID.GetHashCode()
                + App_Version.GetHashCode()
                + App_First_Run.GetHashCode()
                + Suite_TLA.GetHashCode()
                + Suite_Version.GetHashCode()
                + Build_Lang.GetHashCode();
        }

        /// <summary>
        /// Compares fields in a fixed priority: version, user, App_ID, App_Version, first run,
        /// Suite_TLA, Suite_Version, Build_Lang. It returns the first nonzero result, and string
        /// fields use the culture-sensitive String.CompareTo. Example: with equal versions and a
        /// smaller User_ID on this side, it returns the Guid comparison's negative value.
        /// </summary>
        private int InternalCompare(UEIPFileHdr rhs)
        {
            int val1 = Header_Version.CompareTo(rhs.Header_Version);
            int val2 = User_ID.CompareTo(rhs.User_ID);
            int val3 = App_ID.CompareTo(rhs.App_ID);
            int val4 = App_Version.CompareTo(rhs.App_Version);
            int val5 = App_First_Run.CompareTo(rhs.App_First_Run);
            int val6 = Suite_TLA.CompareTo(rhs.Suite_TLA);
            int val7 = Suite_Version.CompareTo(rhs.Suite_Version);
            int val8 = Build_Lang.CompareTo(rhs.Build_Lang);

            if (val1 == 0 && val2 == 0 && val3 == 0 && val4 == 0 && val5 == 0
                && val6 == 0 && val7 == 0 && val8 == 0)
                return 0;
            if (val1 != 0)
                return val1;
            if (val2 != 0)
                return val2;
            if (val3 != 0)
                return val3;
            if (val4 != 0)
                return val4;
            if (val5 != 0)
                return val5;
            if (val6 != 0)
                return val6;
            if (val7 != 0)
                return val7;
            return val8;
        }

        #endregion --Operators--
    }

    /// <summary>
    /// Holds one task record's fields and provides value equality, hashing and ordering in the same
    /// pattern as the header class.
    /// </summary>
    public class UEIPTaskRec : IComparable<UEIPTaskRec>, IComparable, IEquatable<UEIPTaskRec>
    {
        #region --Data Fields--

        /// <summary>
        /// Defaults to 2 and is read back without checking.
        /// </summary>
        private byte _Header_Version       = 2;
        private Guid _Task_ID              = new Guid();
        private DateTime _Task_Time        = new DateTime();
        /// <summary>
        /// Unserialize accepts only 0 for this byte and for the count below, and 0 is also their
        /// default.
        /// </summary>
        private byte _Task_Action          = 0;
        private byte _Num_Extra_Task_Props = 0;

        #endregion --Data Fields--

        #region --Properties--
        public byte Header_Version
        {
            get { return _Header_Version; }
            set { _Header_Version = value; }
        }
        public Guid Task_ID
        {
            get { return _Task_ID; }
            set { _Task_ID = value; }
        }
        public DateTime Task_Time
        {
            get { return _Task_Time; }
            set { _Task_Time = value; }
        }
        public byte Task_Action
        {
            get { return _Task_Action; }
            set { _Task_Action = value; }
        }
        public byte Num_Extra_Task_Props
        {
            get { return _Num_Extra_Task_Props; }
            set { _Num_Extra_Task_Props = value; }
        }
        #endregion --Properties--

        #region --Operators--

        /// <summary>
        /// Returns 0 for equal records; otherwise returns InternalCompare's first nonzero field
        /// result.
        /// </summary>
        public int CompareTo(UEIPTaskRec rhs)
        {
            if (Equals(rhs))
                return 0;
            else
                return InternalCompare(rhs);
        }

        /// <summary>
        /// Any argument that is not a UEIPTaskRec, null included, throws InvalidOperationException.
        /// </summary>
        int System.IComparable.CompareTo(Object rhs)
        {
            if (!(rhs is UEIPTaskRec))
                throw new InvalidOperationException("CompareTo: Not a UEIPTaskRec");

            return this.CompareTo((UEIPTaskRec)rhs);
        }

        public static bool operator <(UEIPTaskRec lhs, UEIPTaskRec rhs)
        {
            return (lhs.CompareTo(rhs) < 0);
        }

        public static bool operator >(UEIPTaskRec lhs, UEIPTaskRec rhs)
        {
            return (lhs.CompareTo(rhs) > 0);
        }

        public static bool operator ==(UEIPTaskRec lhs, UEIPTaskRec rhs)
        {
            return (lhs.Equals(rhs));
        }

        public static bool operator !=(UEIPTaskRec lhs, UEIPTaskRec rhs)
        {
            return (!lhs.Equals(rhs));
        }

        public bool Equals(UEIPTaskRec rhs)
        {
            return !ReferenceEquals(rhs, null) && InternalCompare(rhs) == 0;
        }

        public override bool Equals(Object rhs)
        {
            if (rhs is UEIPTaskRec)
                return Equals((UEIPTaskRec)rhs);
            else
                return base.Equals(rhs);
        }

        /// <summary>
        /// Adds the field hashes, so records that compare equal hash equal.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Header_Version.GetHashCode()
                + this.Task_ID.GetHashCode()
                + this.Task_Time.GetHashCode()
                + this.Task_Action.GetHashCode()
                + this.Num_Extra_Task_Props.GetHashCode();
        }

        /// <summary>
        /// Returns 0 only when all five fields match; otherwise it returns the first nonzero
        /// comparison, in the order the checks below test them.
        /// </summary>
        private int InternalCompare(UEIPTaskRec rhs)
        {
            int val1 = this.Header_Version.CompareTo(rhs.Header_Version);
            int val2 = this.Task_ID.CompareTo(rhs.Task_ID);
            int val3 = this.Task_Time.CompareTo(rhs.Task_Time);
            int val4 = this.Task_Action.CompareTo(rhs.Task_Action);
            int val5 = this.Num_Extra_Task_Props.CompareTo(rhs.Num_Extra_Task_Props);

            if (val1 == 0 && val2 == 0 && val3 == 0 && val4 == 0 && val5 == 0)
                return 0;
            if (val1 != 0)
                return val1;
            if (val2 != 0)
                return val2;
            if (val3 != 0)
                return val3;
            if (val5 != 0)
                return val5;
            return val4;
        }

        #endregion --Operators--
    }

}
