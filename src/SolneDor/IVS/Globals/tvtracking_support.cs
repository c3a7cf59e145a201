/*
 * Builds and parses the byte records exchanged with a video-analytics service, and sends text
 * commands to it over TCP. Each record begins with an 8-byte length that counts the bytes after it
 * and a 4-byte kind tag at offset 8: 0 for targets, 2 for alert targets and point-list boxes, 1
 * for rules, 3 for device info and 4 for rule counts. A list of records has a 16-byte header
 * holding its byte size and record count, and a TFrame puts a 4-byte size and an 8-byte timestamp
 * in front of such a list. Incoming frames go through RemoveTFrameHeader and
 * ByteArrayToMultipleTargets, which separate drawable targets from the remaining records before
 * ImageHelperClass draws them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GarneRia;
using System.Collections;
using System.Runtime.InteropServices;

namespace SolneDor.IVS.Globals
{
    class VaHelperClass{}
    public static class VAHelper
    {
        /// <summary>
        /// Opens one TCP connection per call, sends messageIn and returns the first non-empty chunk
        /// of the reply. Every failure path returns an empty string instead of throwing: a
        /// too-short message, a failed connect, a read error or a closed stream.
        /// </summary>
        public static string writeAndReadCommandsWithDotNetServerextensions(string messageIn, int ConfigID, string ip)
        {

            IPAddress ipAddress = IPAddress.Parse(ip);
            // Each configuration has its own port: ConfigID 3 connects to 60804.
            int port = 60801 + ConfigID;
            string messageReceived = string.Empty;

            // Messages shorter than two characters return an empty string before any socket is
            // created.
            if (messageIn.Length < 2)
            {
                return messageReceived;
            }

            IPEndPoint ipLocalEndPoint = new IPEndPoint(ipAddress, port);
            TcpClient clientSocket;
            if (ipLocalEndPoint.AddressFamily == AddressFamily.InterNetworkV6)
            {
                clientSocket = new TcpClient(AddressFamily.InterNetworkV6);
            }
            else
            {
                clientSocket = new TcpClient();
            }
            
            try
            {
                
                // The 2000 ms timeout applies only to sending; connect and read use the socket
                // defaults.
                clientSocket.SendTimeout = 2000;
                clientSocket.Connect(ipLocalEndPoint);                
            }
            catch
            {
                return "";
            }
            NetworkStream serverStream = clientSocket.GetStream();
            // Both directions use Encoding.Default, so the server must decode and encode with the
            // same code page as this machine.
            byte[] outStream = System.Text.Encoding.Default.GetBytes(messageIn);
            serverStream.Write(outStream, 0, outStream.Length);
            serverStream.Flush();

            int size = 4096;
            byte[] inStream = new byte[size];
            int bytesRead;

            bool reading = true;           
            // The loop ends after the first read that returns data, so at most 4096 bytes are
            // kept; bytes that arrive in a later packet are never read.
            while (reading)
            {
                bytesRead = 0;
                try
                {
                    bytesRead = serverStream.Read(inStream, 0, size);
                }                    
                catch
                {
                    break;
                }                  
                
                if (bytesRead == 0)
                {                    
                    break;
                }
                messageReceived = System.Text.Encoding.Default.GetString(inStream, 0, bytesRead);
                if (messageReceived.Length > 0)
                {
                    reading = false;
                    break;
                }
            }
            serverStream.Close();
            clientSocket.Close();
            
            return messageReceived;
        }
    }

    public class TrackingData
    {
        /// <summary>
        /// The unmanaged buffer must hold width × height × 3 bytes, because the image data is
        /// copied out and then written back with exactly that length. Records other than targets
        /// are separated out but not drawn here.
        /// </summary>
        public static ErrorCode ApllyTrackingDataInPlace(IntPtr pbuffer, int width, int height, byte[] tframe)
        {
            //get the image data            
            byte[] imgarray = new byte[width * height * 3];
            System.Runtime.InteropServices.Marshal.Copy(pbuffer, imgarray, 0, imgarray.Length);

            List<byte[]> rest;
            //build image of the image data
            Image img = ImageHelperClass.ArrayToImage(imgarray, true, width, height);
            //build image of the image data with added targets
            Image simg = ImageHelperClass.AddEyeCandy(img, CreateTargetsFromTFrame(tframe, out rest));

            //copy back the image data
            System.Runtime.InteropServices.Marshal.Copy(ImageHelperClass.ImageToArray(simg, true), 0, pbuffer, imgarray.Length);
            // AddEyeCandy draws on img and returns it, so simg is the same image.
            img.Dispose();
            return ErrorCode.OK;
        }

        /// <summary>
        /// The bitmap passed by ref is replaced with the image AddEyeCandy returns. The non-target
        /// records, such as rule and count data, are passed along with the display flags and rule
        /// names so they can be drawn too.
        /// </summary>
        public static ErrorCode ApplyTrackingDataMoreInPlace(ref Bitmap b, byte[] tframe, bool showRules, bool showClassification, bool showObjects, bool showCounts, bool showSymbolic, Hashtable ruleNames)
        {
            List<byte[]> rest;
            var targets = CreateTargetsFromTFrame(tframe, out rest);
            b = (Bitmap) ImageHelperClass.AddEyeCandy(b, targets, showClassification, showRules, rest, showObjects, showCounts, showSymbolic, ruleNames);
            return ErrorCode.OK;
        }

        public static OV_TargetWithColor[] CreateTargetsFromTFrame(byte[] tframe, out List<byte[]> rest)
        {
            // The 12-byte TFrame header is removed first, so the list parser sees its own 16-byte
            // header at offset 0.
            return ByteArrayToMultipleTargets(RemoveTFrameHeader(tframe), out rest);
        }

        /// <summary>
        /// Removes the Header of the TFrame. Thus the rest of the buffer is the message
        /// </summary>
        /// <param name="tframe"></param>
        /// <returns></returns>
        public static byte[] RemoveTFrameHeader(byte[] tframe)
        {
            // The header is a 4-byte size followed by an 8-byte timestamp, as CreateTFrame writes
            // it. A frame of the header alone gives an empty body; a shorter one is returned unchanged.
            if (tframe.Length >= 12)
            {
                byte[] buffer = new byte[tframe.Length - 12];
                Array.Copy(tframe, 12, buffer, 0, buffer.Length);
                return buffer;
            }
            return tframe;
        }
        /// <summary>
        /// Create a TrFrame with a single target in it. 
        /// </summary>
        /// <param name="targetAsByteArray"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static byte[] CreateTFrame(byte[] targetAsByteArray, long timestamp)
        {
            // The payload starts at offset 12, which is exactly where RemoveTFrameHeader cuts, so
            // a frame built here parses back to its payload.
            byte[] t = new byte[targetAsByteArray.Length + 4 + 8];

            // total size (4 bytes) + time (8 bytes) + targetAsByteArray
            BitConverter.GetBytes(49).CopyTo(t, 0);
            BitConverter.GetBytes(timestamp).CopyTo(t, 4);
            targetAsByteArray.CopyTo(t, 12);
            return t;
        }

        /// <summary>
        /// Creates a byte Array from a single Target
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static byte[] SingleTargetToByteArray(OV_Target target)
        {
            // A target record is 56 bytes: an 8-byte length of 48 for the bytes after it, a 4-byte
            // tag, then eleven 4-byte fields at offsets 12 to 52, which
            // ByteArrayToTargetSingleTarget reads at the same offsets.
            byte[] t = new byte[56];
            BitConverter.GetBytes(48L).CopyTo(t, 0);
            // Tag 0 makes the parser return this record as an ordinary Target.
            BitConverter.GetBytes(0).CopyTo(t, 8);
            BitConverter.GetBytes(target.boundingBox.x).CopyTo(t, 12);
            BitConverter.GetBytes(target.boundingBox.y).CopyTo(t, 16);
            BitConverter.GetBytes(target.boundingBox.width).CopyTo(t, 20);
            BitConverter.GetBytes(target.boundingBox.height).CopyTo(t, 24);
            BitConverter.GetBytes((int)target.classificationType).CopyTo(t, 28);
            BitConverter.GetBytes(target.targetId).CopyTo(t, 32);
            BitConverter.GetBytes(target.equalId).CopyTo(t, 36);
            BitConverter.GetBytes(target.centroid.x).CopyTo(t, 40);
            BitConverter.GetBytes(target.centroid.y).CopyTo(t, 44);
            BitConverter.GetBytes(target.footPrint.x).CopyTo(t, 48);
            BitConverter.GetBytes(target.footPrint.y).CopyTo(t, 52);
            return t;
        }
        /// <summary>
        /// Creates bytes ofr a single list of points
        /// </summary>
        /// <returns></returns>
        public static byte[] SingleListOfPointsToByteArray(PointF[] target)
        {
            // Starting the minimum at 1 and the maximum at 0 means any point inside the unit
            // square replaces both. Points (0.2, 0.3) and (0.6, 0.9) give a box at (0.2, 0.3) that
            // is 0.4 wide and 0.6 high. An empty array leaves width and height at -1.
            float xmin = 1;
            float xmax = 0;
            float ymin = 1;
            float ymax = 0;

            for (int i = 0; i < target.Length; i++)
            {
                xmin = Math.Min(xmin, target[i].X);
                ymin = Math.Min(ymin, target[i].Y);
                xmax = Math.Max(xmax, target[i].X);
                ymax = Math.Max(ymax, target[i].Y);
            }

            float width = xmax - xmin;
            float height = ymax - ymin;
            byte[] t = new byte[56];
            BitConverter.GetBytes(48L).CopyTo(t, 0);
            // Tag 2 makes the box parse back as an AlertTarget, so it is drawn like an alert
            // target.
            BitConverter.GetBytes(2).CopyTo(t, 8);
            BitConverter.GetBytes(xmin).CopyTo(t, 12);
            BitConverter.GetBytes(ymin).CopyTo(t, 16);
            BitConverter.GetBytes(width).CopyTo(t, 20);
            BitConverter.GetBytes(height).CopyTo(t, 24);
            BitConverter.GetBytes(4).CopyTo(t, 28);
            BitConverter.GetBytes((uint)0).CopyTo(t, 32);
            BitConverter.GetBytes((uint)0).CopyTo(t, 36);
            // The centroid and footprint slots are filled with -1, and the two id slots with zero.
            BitConverter.GetBytes((float)-1).CopyTo(t, 40);
            BitConverter.GetBytes((float)-1).CopyTo(t, 44);
            BitConverter.GetBytes((float)-1).CopyTo(t, 48);
            BitConverter.GetBytes((float)-1).CopyTo(t, 52);
            return t;
        }

        /// <summary>
        /// Creates a byte Array from a single Target of tracking type alert
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static byte[] SingleAlertTargetToByteArray(OV_Target target)
        {
            byte[] t = new byte[56];
            BitConverter.GetBytes(48L).CopyTo(t, 0);
            // This layout is the same as SingleTargetToByteArray's; only tag 2 differs, and it
            // makes ByteArrayToTargetSingleTarget report AlertTarget.
            BitConverter.GetBytes(2).CopyTo(t, 8);
            BitConverter.GetBytes(target.boundingBox.x).CopyTo(t, 12);
            BitConverter.GetBytes(target.boundingBox.y).CopyTo(t, 16);
            BitConverter.GetBytes(target.boundingBox.width).CopyTo(t, 20);
            BitConverter.GetBytes(target.boundingBox.height).CopyTo(t, 24);
            BitConverter.GetBytes((int)target.classificationType).CopyTo(t, 28);
            BitConverter.GetBytes(target.targetId).CopyTo(t, 32);
            BitConverter.GetBytes(target.equalId).CopyTo(t, 36);
            BitConverter.GetBytes(target.centroid.x).CopyTo(t, 40);
            BitConverter.GetBytes(target.centroid.y).CopyTo(t, 44);
            BitConverter.GetBytes(target.footPrint.x).CopyTo(t, 48);
            BitConverter.GetBytes(target.footPrint.y).CopyTo(t, 52);
            return t;
        }

        /// <summary>
        /// Creates the ByteArraxy of a OV_CountEventDescription
        /// </summary>
        /// <param name="RuleID"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public static byte[] RuleCountToByteArray(long RuleID, long Count)
        {
            byte[] t = null;            
            t = new byte[28];
            // The length field excludes itself: 28 - 8 = 20, which covers the 4-byte tag and the
            // two 8-byte values.
            BitConverter.GetBytes(t.Length - 8L).CopyTo(t, 0);
            BitConverter.GetBytes((int)4).CopyTo(t, 8);
            BitConverter.GetBytes(RuleID).CopyTo(t, 12);
            BitConverter.GetBytes(Count).CopyTo(t, 20);
            
            return t;
        }

        /// <summary>
        /// Creates the ByteArraxy of a OV_Rule
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static byte[] SingleRuleToByteArray(OV_Rule rule)
        {
            string error = "";
            return SingleRuleToByteArray(rule, ref error);
        }

        /// <summary>
        /// Creates the ByteArraxy of a OV_Rule
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public static byte[] SingleRuleToByteArray(OV_Rule rule, ref string error)
        {
            byte[] t = null;
            // The error stays "ok" unless serialization throws. In that case the result is null
            // and the error holds the event type name or "rule is null".
            error = "ok";
            try
            {
                // Every rule record is an 8-byte length (total minus 8), tag 1, a 4-byte subtype
                // at offset 12, then a fixed number of description bytes from offset 16. For
                // example, a count event gives 64 bytes with length 56, subtype 3 and 48
                // description bytes.
                switch (rule.ruleDescription.type)
                {
                    case OV_EVENT_TYPE.OV_SensitiveAreaEvent:
                        t = new byte[36];
                        BitConverter.GetBytes(28L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(0).CopyTo(t, 12);
                        // A description shorter than the fixed copy length makes Array.Copy throw,
                        // so the catch below returns null.
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 20);
                        break;
                    case OV_EVENT_TYPE.OV_CountEvent:
                            t = new byte[64];
                            BitConverter.GetBytes(56L).CopyTo(t, 0);
                            BitConverter.GetBytes(1).CopyTo(t, 8);
                            BitConverter.GetBytes(3).CopyTo(t, 12);
                            Array.Copy(rule.ruleDescription.description, 0, t, 16, 48);                            
                        break;          
                    case OV_EVENT_TYPE.OV_SceneChangeAlertEvent:
                        t = new byte[248];
                        BitConverter.GetBytes(240L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(4).CopyTo(t, 12);
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 232);
                        break;
                    case OV_EVENT_TYPE.OV_GenericActionEvent:
                        t = new byte[488];
                        BitConverter.GetBytes(480L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(5).CopyTo(t, 12);
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 472);
                        break;          
                    case OV_EVENT_TYPE.OV_SceneDescriptionEvent:
                        t = new byte[292];
                        BitConverter.GetBytes(284L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(1).CopyTo(t, 12);
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 276);
                        break;
                    case OV_EVENT_TYPE.OV_SceneEvent:
                        t = new byte[488];
                        BitConverter.GetBytes(480L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(7).CopyTo(t, 12);
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 472);
                        break;
                    case OV_EVENT_TYPE.OV_FlowDetectionEvent:
                        t = new byte[488];
                        BitConverter.GetBytes(480L).CopyTo(t, 0);
                        BitConverter.GetBytes(1).CopyTo(t, 8);
                        BitConverter.GetBytes(6).CopyTo(t, 12);
                        Array.Copy(rule.ruleDescription.description, 0, t, 16, 472);
                        break;       
                    default:
                        // An event type not listed here gives a 12-byte record with length 4 and
                        // tag -1 and no payload.
                        t = new byte[8 + 4];
                        BitConverter.GetBytes(4L).CopyTo(t, 0);
                        BitConverter.GetBytes(-1).CopyTo(t, 8);
                        break;
                }
            }
            catch (Exception)
            {
                // A null rule fails at the switch, before anything is allocated, so this check
                // picks the message without dereferencing it again.
                if (rule!=null)
                    error = rule.ruleDescription.type.ToString();
                else
                    error = "rule is null";                
            }
            return t;
        }

        public List<byte[]> ByteArrayToTargetRules(byte[] TargetArray)
        {
            List<byte[]> Rules = new List<byte[]>();

            return Rules;
        }

        /// <summary>
        /// Creates a single target from a byte array
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool ByteArrayToTargetSingleTarget(byte[] TargetArray,out OV_Target target,out TrackingDataByteType type)
        {
            OV_Target t = new OV_Target();           
            // The tag at offset 8 decides the kind. Tags 0 and 2 read the same 56-byte target
            // layout, and any other tag returns false with an empty target and type Rule,
            // including device info and count records. The array needs at least 12 bytes for the
            // tag and 56 for a target.
            if (BitConverter.ToInt32(TargetArray, 8) == 0)
            {
                t.boundingBox.x = BitConverter.ToSingle(TargetArray, 12);
                t.boundingBox.y = BitConverter.ToSingle(TargetArray, 16);
                t.boundingBox.width = BitConverter.ToSingle(TargetArray, 20);
                t.boundingBox.height = BitConverter.ToSingle(TargetArray, 24);
                t.classificationType = (OV_TARGET_CLASSIFICATION)BitConverter.ToInt32(TargetArray, 28);
                t.targetId = BitConverter.ToUInt32(TargetArray, 32);
                t.equalId = BitConverter.ToUInt32(TargetArray, 36);
                t.centroid.x = BitConverter.ToSingle(TargetArray, 40);
                t.centroid.y = BitConverter.ToSingle(TargetArray, 44);
                t.footPrint.x = BitConverter.ToSingle(TargetArray, 48);
                t.footPrint.y = BitConverter.ToSingle(TargetArray, 52);

                target = t;
                type = TrackingDataByteType.Target;
                return true;
            }
            else if (BitConverter.ToInt32(TargetArray, 8) == 2)
            {
                t.boundingBox.x = BitConverter.ToSingle(TargetArray, 12);
                t.boundingBox.y = BitConverter.ToSingle(TargetArray, 16);
                t.boundingBox.width = BitConverter.ToSingle(TargetArray, 20);
                t.boundingBox.height = BitConverter.ToSingle(TargetArray, 24);
                t.classificationType = (OV_TARGET_CLASSIFICATION)BitConverter.ToInt32(TargetArray, 28);
                t.targetId = BitConverter.ToUInt32(TargetArray, 32);
                t.equalId = BitConverter.ToUInt32(TargetArray, 36);
                t.centroid.x = BitConverter.ToSingle(TargetArray, 40);
                t.centroid.y = BitConverter.ToSingle(TargetArray, 44);
                t.footPrint.x = BitConverter.ToSingle(TargetArray, 48);
                t.footPrint.y = BitConverter.ToSingle(TargetArray, 52);

                target = t;
                type = TrackingDataByteType.AlertTarget;
                return true;
            }

            target = t;
            type = TrackingDataByteType.Rule;
            return false;
        }

        /// <summary>
        /// Creates a List of Targets from a array of bytes
        /// </summary>
        /// <param name="targetArray"></param>
        /// <returns></returns>
        public static OV_TargetWithColor[] ByteArrayToMultipleTargets(byte[] targetArray, out List<byte[]> rest)
        {
            long NoOfTargets = 0;
            if (targetArray != null && targetArray.Length != 0)
            {
                // Offset 8 of the list header holds the record count, and offset 0 the byte size,
                // which is not read. A count outside 1 to 100 returns empty results at once.
                NoOfTargets = BitConverter.ToInt64(targetArray, 8);
                if (NoOfTargets <= 0 || NoOfTargets > 100)
                {
                    NoOfTargets = 0;
                    rest = new List<byte[]>();
                    return new OV_TargetWithColor[] { };
                }
                try
                {
                    OV_TargetWithColor[] OVTarget = new OV_TargetWithColor[NoOfTargets];
                    var targets = new List<OV_TargetWithColor>();
                    var others = new List<byte[]>();
                    // Records start after the 16-byte header, and each is copied whole, including
                    // its own 8-byte length prefix.
                    int p = 16;
                    for (int i = 0; i < OVTarget.Length; i++)
                    {
                        // A record length of 48 copies 56 bytes and moves p from 16 to 72 for the
                        // next record. A length that runs past the array makes Array.Copy throw,
                        // and the catch then returns empty results and discards any records
                        // already parsed.
                        long Size = BitConverter.ToInt64(targetArray, p);
                        byte[] target = new byte[Size + 8];
                        Array.Copy(targetArray, p, target, 0, (int)Size + 8);
                        p += (int)Size + 8;
                        OV_Target single;
                        TrackingDataByteType type;
                        if (ByteArrayToTargetSingleTarget(target, out single, out type))
                        {
                            // Alert targets get colour index 1 and ordinary targets get 0. Records
                            // that are not targets are kept in their original order in rest.
                            if (type == TrackingDataByteType.AlertTarget)
                                targets.Add(new OV_TargetWithColor(single, 1));
                            else
                                targets.Add(new OV_TargetWithColor(single, 0));
                        }
                        else
                        {
                            others.Add(target);
                        }
                    }
                    // The array is rebuilt at the number of targets actually found, so non-target
                    // records do not leave empty slots.
                    OVTarget = new OV_TargetWithColor[targets.Count];
                    for (var j = 0; j < targets.Count; j++)
                    {
                        OVTarget[j] = targets[j];
                    }
                    rest = others;
                    return OVTarget;
                }
                catch
                {
                    NoOfTargets = 0;
                    rest = new List<byte[]>();
                    return new OV_TargetWithColor[] { };
                }
            }
            else
            {
                rest = new List<byte[]>();
                return new OV_TargetWithColor[] { };
            }
        }

        /// <summary>
        /// Creates the infoData to be send to VCA
        /// </summary>
        /// <param name="type">The device type</param>
        /// <param name="state">The view state</param>
        /// <param name="serviceID">The id of the service</param>
        /// <returns></returns>
        public static byte[] CreateDeviceInfo(int type, OV_VIEW_STATE state, long serviceID)
        {
            byte[] t = new byte[10];

            // The record is 36 bytes: a length of 28, tag 3, the 8-byte service id at 12, the
            // device type at 20 and the view state at 24. Bytes 28 to 35 stay zero.
            t = new byte[36];
            BitConverter.GetBytes(28L).CopyTo(t, 0);
            BitConverter.GetBytes(3).CopyTo(t, 8);
            BitConverter.GetBytes(serviceID).CopyTo(t, 12);
            BitConverter.GetBytes(type).CopyTo(t, 20);
            BitConverter.GetBytes((int)state).CopyTo(t, 24);            
            return t;
        }

        public static byte[] AddTargetByteArrayToMultipleTargetByteArray(byte[] mtargets, byte[] target,long noOfTargets)
        {
            // Input shorter than a list header is replaced by a zeroed 16-byte header, so
            // appending to an empty array starts a new list.
            if (mtargets.Length < 16)
            {
                mtargets = new byte[16];
                BitConverter.GetBytes(0L).CopyTo(mtargets, 8);
                BitConverter.GetBytes(0L).CopyTo(mtargets, 0);
            }
            byte[] t = new byte[mtargets.Length + target.Length];
            Array.Copy(mtargets, 0, t, 0, mtargets.Length);
            Array.Copy(target, 0, t, mtargets.Length, target.Length);
            
            // noOfTargets is added to the existing count, and the size field is set to everything
            // after the header. Appending one 56-byte target to an empty list gives 72 bytes with
            // a count of 1 and a size of 56.
            long l = BitConverter.ToInt64(mtargets, 8);
            BitConverter.GetBytes(l + noOfTargets).CopyTo(t, 8);
            BitConverter.GetBytes((long)t.Length-16).CopyTo(t, 0);
            return t;
        }

        /// <summary>
        /// Creates the Byte-Array of a Target Array
        /// </summary>
        /// <param name="targets"></param>
        /// <returns></returns>
        public static byte[] MultipleTargetToByteArray(OV_Target[] targets)
        {
            byte[] meta = new byte[8 + 8];
            // The header size assumes 56 bytes per target, which matches the fixed length
            // SingleTargetToByteArray produces, so it equals the bytes after the header.
            BitConverter.GetBytes((long)targets.Length * 56).CopyTo(meta, 0);
            BitConverter.GetBytes((long)targets.Length).CopyTo(meta, 8);

            byte[] t = new byte[0];
            byte[] s = new byte[0];
            for (int i = 0; i < targets.Length; i++)
            {
                t = SingleTargetToByteArray(targets[i]);
                s = new byte[meta.Length + t.Length];
                meta.CopyTo(s, 0);
                t.CopyTo(s, meta.Length);
                meta = new byte[s.Length];
                s.CopyTo(meta, 0);
            }
            // Each pass copies the header and all earlier records plus one new record. With no
            // targets the loop never runs, and the result has zero bytes.
            return s;
        }

        /// <summary>
        /// Works like MultipleTargetToByteArray, but each point list becomes one 56-byte tag-2 box
        /// record built by SingleListOfPointsToByteArray.
        /// </summary>
        public static byte[] MultiplePointListsToByteArray(List<PointF[]> targets)
        {
            byte[] meta = new byte[8 + 8];
            BitConverter.GetBytes((long)targets.Count * 56).CopyTo(meta, 0);
            BitConverter.GetBytes((long)targets.Count).CopyTo(meta, 8);

            byte[] t = new byte[0];
            byte[] s = new byte[0];
            for (int i = 0; i < targets.Count; i++)
            {
                t = SingleListOfPointsToByteArray(targets[i]);
                s = new byte[meta.Length + t.Length];
                meta.CopyTo(s, 0);
                t.CopyTo(s, meta.Length);
                meta = new byte[s.Length];
                s.CopyTo(meta, 0);
            }
            return s;
        }
    }
}
