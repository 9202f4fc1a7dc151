/*
 * Keeps the state of an xorshift random generator, opens license server sessions over two
 * transports, stores a cached identity record in several places, and checks a stored hardware
 * identifier against freshly computed ones. Both session methods (jk and jm) send a random 8-byte
 * nonce with a machine identifier. They accept a reply only if it passes a check on u and echoes
 * that nonce, and success starts a repeating timer on a session object. The cache readers each
 * parse a t candidate and keep the one with the larger ny, while jx writes one serialized record
 * to every store. jo links these steps: it reads all stores, computes fresh values when nothing
 * usable was loaded, writes them back, and under the hg lock starts DelayedCheck at most once.
 */
namespace f
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Security.Cryptography;
    using Microsoft.Win32;
    using System.Threading;
    using System.IO;
    using System.Timers;
    using a;
    using IW;
    internal partial class q : LicenseProvider
    {
        /// <summary>
        /// Advances the xorshift128 state held in gl, gn, go and gp. Each word moves down one slot,
        /// and the new gp mixes the old gp with the shifted oldest word.
        /// </summary>
        internal Int32 je()
        {
            uint shifted;
            // Mixes the oldest word here, before the rotation below overwrites gl.
            shifted = gl ^ (gl << 11);
            gl = gn;
            gn = go;
            go = gp;
            // Masking with 0x7FFFFFFF clears the sign bit, so the result is between 0 and
            // Int32.MaxValue; for example a new gp of 0x80000005 returns 5.
            return (Int32) ((gp = gp ^ (gp >> 19) ^ shifted ^ (shifted >> 8)) & 0x7FFFFFFF);
        }
        /// <summary>
        /// Returns one random bit per call, true when that bit is 0, and uses gr as a one-bit mask
        /// that walks down through a 32-bit word held in gq. A new word is drawn from the same
        /// state as je only when the mask has reached 1.
        /// </summary>
        internal bool jf()
        {
            if (gr == 1){var shifted = gl ^ (gl << 11);
            gl = gn;
            gn = go;
            go = gp;
            gq = gp = gp ^ (gp >> 19) ^ (shifted) ^ ((shifted) >> 8);
            // After a refill the mask starts at bit 31. The following calls shift it right first,
            // so bits 30 down to 0 are used next, and the 33rd call after a refill draws a new
            // word.
            gr = 0x80000000;return (gq&gr)==0;}
            return (gq & (gr >>= 1)) == 0;
        }
        private void ilHifFeDUTsZtKIFfN18() { }
        /// <summary>
        /// Handles a System.Timers elapsed event by comparing the current time with gx in
        /// 100-nanosecond file-time units, where 10,000,000 units equal one second. If two events
        /// arrive less than one second apart it calls kf(kg(), 1). In every case gx is then
        /// updated, so each event is compared only with the one before it.
        /// </summary>
        private static void jg( Object sender, ElapsedEventArgs args) {
            if (Math.Abs(System.DateTime.Now.ToFileTimeUtc() - gx.ToFileTimeUtc()) < 10000000) kf(kg(), 1);
            gx = System.DateTime.Now;
        }
        /// <summary>
        /// Compares count bytes starting at the two offsets. If either range runs past its array it
        /// returns false instead of throwing. jh(nonce, body, 0, 1, 8) compares nonce[0..7] with
        /// body[1..8].
        /// </summary>
        private static bool jh( byte[] first,  byte[] second,  int firstOffset,  int secondOffset,  int count) {
            if (firstOffset + count > first.Length || secondOffset + count > second.Length) return false;
            for (int i = 0; i < count; i++) if (first[firstOffset + i] != second[secondOffset + i]) return false;
            return true;
        }
        /// <summary>
        /// Used on the lb failure paths. When qw is set it shows the rh message, and when ql is
        /// also set it first starts ExitTimer (only if hj is set, with a due time of hl and a
        /// period of 30000 ms) and calls kc with the main window handle. When ql is set, kf(kg(),
        /// 1) follows whether or not a message was shown.
        /// </summary>
        private static void ji( u settings) {
            if (settings.qw) {
                string message = settings.rh;
                if (settings.ql) {
                    if (hj) ExitTimer.timer = new System.Threading.Timer(new ExitTimer().OnTimer, null, hl, 30000);
                    // Exceptions from kc are swallowed, so the message below is still shown.
                    try {
                        kc(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                    } catch {
                    }
                }
               	ShowMessage(message);
            }
            if (settings.ql) {
                try {
                    kf(kg(), 1);
                } catch {
                }
            }
        }
        /// <summary>
        /// Same sequence as ji, but gated by qy and showing rj; it is used on the la paths.
        /// </summary>
        private static void jj( u settings) {
            if (settings.qy) {
                string message = settings.rj;
                if (settings.ql) {
                    if (hj) ExitTimer.timer = new System.Threading.Timer(new ExitTimer().OnTimer, null, hl, 30000);
                    try {
                        kc(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                    } catch {
                    }
                }
                ShowMessage(message);
            }
            if (settings.ql) {
                try {
                    kf(kg(), 1);
                } catch {
                }
            }
        }
        /// <summary>
        /// Activates over the v client. The request layout is: byte 0 is zero, bytes 1 to 8 hold
        /// the nonce, byte 9 holds the machine id length, then come the four-byte payload length,
        /// the machine id and the payload. With a 40-byte id and a 100-byte payload the request is
        /// 1+8+1+4+40+100 = 154 bytes, with the id at offset 14 and the payload at offset 54. On
        /// failure the result is false and status is la or lb.
        /// </summary>
        internal static bool jk(byte[] key, byte[] iv, byte[] payload, u server, u settings, ref S6 status,  bool silent)
        {
            try {
                RandomNumberGenerator nonceSource = RandomNumberGenerator.Create();
                byte[] nonce = new byte[8];
                nonceSource.GetBytes(nonce);
                // The nonce bytes are also read as a ulong and handed to the ActivationHeartbeat
                // created on success.
                ulong sessionKey = BitConverter.ToUInt64(nonce, 0);
                byte[] machineId = Encoding.Unicode.GetBytes(kp(true, true, true, true, true, true, true));
                string storedId = kj();
                // A stored id from kj replaces the computed one when it is non-empty and not equal
                // to j.ej(668).
                if (storedId != null && storedId.Length > 0 && storedId != j.ej(668)) machineId = Encoding.Unicode.GetBytes(storedId);
                byte[] lengthBytes = BitConverter.GetBytes(payload.Length);
                byte[] request = (
                    new byte[1 + 8 + 1 + lengthBytes.Length + machineId.Length + payload.Length]);
                request[0] = 0;
                Array.Copy(nonce, 0, request, 1, 8);
                request[9] = Convert.ToByte(machineId.Length);
                Array.Copy(lengthBytes, 0, request, 10, lengthBytes.Length);
                Array.Copy(machineId, 0, request, 10 + lengthBytes.Length, machineId.Length);
                Array.Copy(payload, 0, request, 10 + lengthBytes.Length + machineId.Length, payload.Length);
                v client = (
                    new v(server.ow));
                byte[] response = client.sc(request);
                // A first byte of 1 means la and shows jj. A null or empty reply means lb and
                // shows ji. Any other reply is treated as ciphertext.
                if (response != null && response.Length > 0 && response[0] == 1) {
                    status = S6.la;
                    if (!silent) jj(settings);
                    return false;
                } else if (response == null || response.Length == 0) {
                    status = S6.lb;
                    if (!silent) ji(settings);
                    return false;
                }
                byte[] decrypted = (
                    new byte[] { });
                SymmetricAlgorithm algorithm = j.ef();
                algorithm.Mode = CipherMode.CBC;
                // The whole reply is decrypted in CBC mode with the caller's key and iv. A wrong
                // key or bad padding throws at FlushFinalBlock and ends in the catch as lb.
                ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
                MemoryStream output = (
                    new MemoryStream());
                CryptoStream cryptoStream = (
                    new CryptoStream(output, decryptor, CryptoStreamMode.Write));
                cryptoStream.Write(response, 0, response.Length);
                cryptoStream.FlushFinalBlock();
                decrypted = output.ToArray();
                output.Close();
                cryptoStream.Close();
                // The decrypted bytes must pass settings.rq; if they don't, the result is lb.
                if (settings.rq(decrypted)) {
                    MemoryStream stream = (
                        new MemoryStream(decrypted));
                    BinaryReader reader = (
                        new BinaryReader(stream));
                    stream.Position = 0;
                    // The decrypted data starts with an Int32 signature length and the signature,
                    // and the rest is the body. The body length subtracts those 4 length bytes.
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] body = reader.ReadBytes((int) (stream.Length - 4 - signature.Length));
                    reader.Close();
                    // Body layout: byte 0 is zero, bytes 1 to 8 echo the nonce, 9 to 24 hold the
                    // Guid, 25 to 28 the session value and 29 to 32 the heartbeat seconds. A body
                    // shorter than 33 bytes throws in BitConverter and becomes lb.
                    if (body.Length > 0 && body[0] == 0) {
                        if (jh(nonce, body, 0, 1, 8)) {
                            byte[] guidBytes = (
                                new byte[16]);
                            Array.Copy(body, 9, guidBytes, 0, 16);
                            Guid sessionGuid = (
                                new Guid(guidBytes));
                            int sessionValue = BitConverter.ToInt32(body, 25);
                            int heartbeatSeconds = BitConverter.ToInt32(body, 29);
                            // Only one ActivationHeartbeat is kept. The previous one gets Stop() before it is
                            // replaced.
                            if (ActivationHeartbeat.Current != null) ActivationHeartbeat.Current.Stop();
                            ActivationHeartbeat.Current = (
                                new ActivationHeartbeat(sessionKey, machineId, sessionGuid, sessionValue, server.ow, heartbeatSeconds, settings));
                            // The first tick comes after heartbeatSeconds and then repeats at the
                            // same interval; 60 seconds gives 60000 ms for both.
                            ActivationHeartbeat.Current.timer = new System.Threading.Timer(ActivationHeartbeat.Current.OnTimer, null, heartbeatSeconds * 1000, heartbeatSeconds * 1000);
                            return true;
                        } 
                        // A nonce that isn't echoed yields lb, while a body that is empty or has a
                        // nonzero first byte yields la below.
                        status = S6.lb;
                        if (!silent) ji(settings);
                        return false;
                    } 
                    status = S6.la;
                    if (!silent) jj(settings);
                    return false;
                } 
                status = S6.lb;
                if (!silent) ji(settings);
                return false;
            } catch (Exception ) {
                status = S6.lb;
                if (!silent) ji(settings);
                return false;
            }
        }
        /// <summary>
        /// Runs on process exit and sends a heartbeat for every session with true. Any error is
        /// swallowed so shutdown goes on.
        /// </summary>
        private static void jl(Object sender,  EventArgs args) {
            try {
                ServerSession.HeartbeatAll(true);
            } catch {
            }
        }
        /// <summary>
        /// Same handshake as jk, but over a WCF NetTcp channel, with no decryption and with the
        /// static u.rs check. On success it registers a ServerSession.
        /// </summary>
        internal static bool jm(byte[] key, byte[] iv, u server, u settings, ref S6 status,  bool silent,  bool replace, out string sessionId, System.ServiceModel.SecurityMode securityMode, System.Net.NetworkCredential credential) {
            sessionId = "";
            try {
                // gz makes sure the ProcessExit handler is attached only once per process.
                if (!gz) {
                    gz = true;
                    AppDomain.CurrentDomain.ProcessExit += new EventHandler(jl);
                }

                RandomNumberGenerator nonceSource = RandomNumberGenerator.Create();
                byte[] nonce = new byte[8];
                nonceSource.GetBytes(nonce);
                ulong sessionKey = BitConverter.ToUInt64(nonce, 0);
                byte[] machineId = Encoding.Unicode.GetBytes(kp(true, true, true, true, true, true, true));
                string storedId = kj();
                if (storedId != null && storedId.Length > 0 && storedId != j.ej(668)) machineId = Encoding.Unicode.GetBytes(storedId);
                byte[] machineName = Encoding.Unicode.GetBytes(Environment.MachineName);
                // Layout: zero byte, nonce, id length byte, id, name length byte, machine name.
                // With a 40-byte id and "PC1" (6 bytes in UTF-16) the total is 1+8+1+40+1+6 = 57,
                // with the name length at offset 50 and the name at offset 51.
                byte[] request = (
                    new byte[1 + 8 + 1 + machineId.Length + 1 + machineName.Length]);
                request[0] = 0;
                Array.Copy(nonce, 0, request, 1, 8);
                request[9] = Convert.ToByte(machineId.Length);
                Array.Copy(machineId, 0, request, 10, machineId.Length);
                // A machine name longer than 127 characters overflows this length byte, and the
                // exception becomes lb.
                request[10 + machineId.Length] = Convert.ToByte(machineName.Length);
                Array.Copy(machineName, 0, request, 10 + machineId.Length + 1, machineName.Length);

                System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(new Uri(server.ox));
                System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding(securityMode);
                binding.MaxConnections = 4500;
                System.ServiceModel.ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP> factory = new System.ServiceModel.ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP>(binding, endpoint);
                // Windows client credentials are set only when a credential is given; otherwise
                // the factory's defaults apply.
                if (credential != null) factory.Credentials.Windows.ClientCredential = credential;
                hKbV0NIkrxmjDtgaD7cJbeLP channel = factory.CreateChannel();

                byte[] response = channel.EIGwTGOrLkVIf0FnPhJw9iR(request);

                // The reply is classified the same way as in jk, but its remaining bytes are
                // checked as they are, without decryption.
                if (response != null && response.Length > 0 && response[0] == 1) {
                    status = S6.la;
                    if (!silent) jj(settings);
                    return false;
                } else if (response == null || response.Length == 0) {
                    status = S6.lb;
                    if (!silent) ji(settings);
                    return false;
                }

                byte[] data = response;

               
                if (u.rs(data)) {
                    MemoryStream stream = new MemoryStream(data);
                    BinaryReader reader = new BinaryReader(stream);

                    stream.Position = 0;

                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] body = reader.ReadBytes((int)(stream.Length - 4 - signature.Length));

                    reader.Close();

                    if (body.Length > 0 && body[0] == 0) {
                        if (jh(nonce, body, 0, 1, 8)) {
                            // The body offsets are the same as in jk: Guid at 9, session value at
                            // 25, heartbeat seconds at 29.
                            byte[] guidBytes = new byte[16];
                            Array.Copy(body, 9, guidBytes, 0, 16);
                            Guid sessionGuid = new Guid(guidBytes);
                            int sessionValue = BitConverter.ToInt32(body, 25);
                            int heartbeatSeconds = BitConverter.ToInt32(body, 29);

                            // The existing sessions are dropped through ServerSession.CloseAll() before the new one
                            // is built and registered.
                            if (replace) ServerSession.CloseAll();
                            ServerSession session = (
                                new ServerSession(sessionKey, machineId, sessionGuid, sessionValue, server.ox, heartbeatSeconds, settings, channel, factory));
                            session.ServerAddress = server.ox;
                            // The session keeps its own new binding with the same security mode
                            // and MaxConnections, along with the address and credential.
                            session.TcpBinding = new System.ServiceModel.NetTcpBinding(securityMode);
                            session.TcpBinding.MaxConnections = 4500;
                            session.Credential = credential;
                            // The session is registered under its Id before its heartbeat timer is
                            // started.
                            ServerSession.Add(session.Id, session);
                            session.timer = new System.Threading.Timer(session.Heartbeat, null, heartbeatSeconds * 1000, heartbeatSeconds * 1000);
                            // sessionId stays empty on every failure path and is only set after
                            // the session is registered under Id.
                            sessionId = session.Id;
                            
                            return true;
                        } 
                        status = S6.lb;
                        if (!silent) ji(settings);
                        return false;
                    } 
                    status = S6.la;
                    if (!silent) jj(settings);
                    return false;
                } 
                status = S6.lb;
                if (!silent) ji(settings);
                return false;
            } catch (Exception ) {
                status = S6.lb;
                if (!silent) ji(settings);
                return false;
            }
        }
        /// <summary>
        /// BackgroundWorker DoWork handler that forces a full reload through jo(true).
        /// </summary>
        private static void jn(Object sender,  DoWorkEventArgs args) => jo(true);
        /// <summary>
        /// Runs once unless force is true, guarded by he. It reads the cache from the registry, the
        /// assembly folder and lettered folders, and then common application data, keeping the
        /// record with the largest ny. It uses the cached values only on a non-forced call.
        /// </summary>
        internal static void jo( bool force) {
            if (!he || force) {
                he = true;
                string path = "";
                bool loaded = false;
                t cache = null;



                try {
                    path = kr(false);

                    js(ref cache, null, path);
                    jt(ref cache, typeof(q), path);
                    jw(ref cache, null, path);

                    // oc is split on backslashes into ha, hb and hc, and od is Base64 of UTF-16
                    // text placed in hd. Fewer than three parts throws, is swallowed, and leaves
                    // loaded false.
                    if (!force && cache != null && cache.oc != null && cache.oc.Length > 0) {
                        string[] parts = cache.oc.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                        ha = parts[0].Trim();
                        hb = parts[1].Trim();
                        hc = parts[2].Trim();
                        hd = Encoding.Unicode.GetString(Convert.FromBase64String(cache.od));
                        loaded = true;
                    }
                } catch {
                }

                // When il() returns 1718264361, values loaded from the cache are discarded and
                // recomputed.
                if (il() == 1718264361) loaded = false;

                // Fresh values come from ki, km and kp. hd takes the first non-empty value of hs,
                // id and hq, and keeps its old value if all three are empty. The result is then
                // written to every store through jx.
                if (!loaded) {
                    ha = ki(true, true, true, true, true, true, false);
                    hb = km(true, true, true, true, true, true, false);
                    hc = kp(true, true, true, true, true, true, false);

                    if (hs != null && hs.Length > 0) hd = hs;
                    else if (id != null && id.Length > 0) hd = id;
                    else if (hq != null && hq.Length > 0) hd = hq;

                    if (cache == null) cache = new t();
                    cache.oc = ha + j.ej(300) + hb + j.ej(300) + hc;
                    cache.od = Convert.ToBase64String(Encoding.Unicode.GetBytes(hd));

                    jx(ref cache, typeof(q), false, path);
                }

                bool lockTaken = false;

                try {
                    // Enter with ref lockTaken makes the finally call Exit only if the lock was
                    // actually taken.
                    Monitor.Enter(hg, ref lockTaken);
                    if (!force) {
                        // DelayedCheck starts only on a non-forced call that loaded from the
                        // cache. Its first tick comes after 500 ms and it repeats every 500 ms,
                        // and hf under the lock keeps it to a single start.
                        if (loaded && !hf) {
                            hf = true;
                            DelayedCheck.timer = new System.Threading.Timer(new System.Threading.TimerCallback(DelayedCheck.OnTimer), null, 500, 500);
						SF.RV.C9A += new SF.RV.w3(jp);
                        }
                    }
                } finally {
                    if (lockTaken) Monitor.Exit(hg);
                }
            }
        }
        /// <summary>
        /// Unsubscribes itself from SF.RV.C9A on the first call, guarded by hh. Errors on removal
        /// are ignored.
        /// </summary>
        private static void jp() {
            if (!hh) {
                hh = true;
                try {
                    SF.RV.C9A -= new SF.RV.w3(jp);
                } 
                catch {
                    }
            }
        }
        /// <summary>
        /// settings.po holds six four-character groups at offsets 0, 5, 10, 15, 20 and 25. The
        /// match flags are set for every equal group, whether or not it is enabled, and only from
        /// the kp id. Mismatches count only for enabled groups (pd, pb, pc, pi, pa, pe in offset
        /// order). Groups 10 and 20 are also excused when lk or ls accept the stored group.
        /// </summary>
        internal static bool jq( int tolerance,  u settings, ref bool matchPart2, ref bool matchPart3, ref bool matchPart4, ref bool matchPart5, ref bool matchPart1, ref bool matchPart6) {
            matchPart2 = false;
            matchPart3 = false;
            matchPart4 = false;
            matchPart5 = false;
            matchPart1 = false;
            matchPart6 = false;

                    string hardwareId = kp(settings.pb, settings.pc, settings.pi, settings.pa, settings.pd, settings.pe, true);
                    if (hardwareId.Length == 29) {
                        int mismatches = 0;
                        if (settings.pd && settings.po.Substring(0, 4) != hardwareId.Substring(0, 4)) mismatches++;
                        if (settings.po.Substring(0, 4) == hardwareId.Substring(0, 4)) matchPart1 = true;
                        if (settings.pb && settings.po.Substring(5, 4) != hardwareId.Substring(5, 4)) mismatches++;
                        if (settings.po.Substring(5, 4) == hardwareId.Substring(5, 4)) matchPart2 = true;
                        if (settings.pc && settings.po.Substring(10, 4) != hardwareId.Substring(10, 4) && !lk(settings.po.Substring(10, 4))) mismatches++;
                        if (settings.po.Substring(10, 4) == hardwareId.Substring(10, 4)) matchPart3 = true;
                        else if (lk(settings.po.Substring(10, 4))) matchPart3 = true;
                        if (settings.pi && settings.po.Substring(15, 4) != hardwareId.Substring(15, 4)) mismatches++;
                        if (settings.po.Substring(15, 4) == hardwareId.Substring(15, 4)) matchPart4 = true;
                        if (settings.pa && settings.po.Substring(20, 4) != hardwareId.Substring(20, 4) && !ls(settings.po.Substring(20, 4))) mismatches++;
                        if (settings.po.Substring(20, 4) == hardwareId.Substring(20, 4)) matchPart5 = true;
                        else if (ls(settings.po.Substring(20, 4))) matchPart5 = true;
                        if (settings.pe && settings.po.Substring(25, 4) != hardwareId.Substring(25, 4)) mismatches++;
                        if (settings.po.Substring(25, 4) == hardwareId.Substring(25, 4)) matchPart6 = true;

                        // When mismatches exceed pq, the check is retried with km, then ki, then
                        // an exact match against kj. The retries don't apply the lk and ls
                        // exemptions. An id that isn't 29 characters long leaves the previous
                        // count in place.
                        if (settings.pq - mismatches < 0) {
                            hardwareId = km(settings.pb, settings.pc, settings.pi, settings.pa, settings.pd, settings.pe, true);
                            if (hardwareId.Length == 29) {
                                mismatches = 0;
                                if (settings.pd && settings.po.Substring(0, 4) != hardwareId.Substring(0, 4)) mismatches++;
                                if (settings.pb && settings.po.Substring(5, 4) != hardwareId.Substring(5, 4)) mismatches++;
                                if (settings.pc && settings.po.Substring(10, 4) != hardwareId.Substring(10, 4)) mismatches++;
                                if (settings.pi && settings.po.Substring(15, 4) != hardwareId.Substring(15, 4)) mismatches++;
                                if (settings.pa && settings.po.Substring(20, 4) != hardwareId.Substring(20, 4)) mismatches++;
                                if (settings.pe && settings.po.Substring(25, 4) != hardwareId.Substring(25, 4)) mismatches++;
                            }

                            if (settings.pq - mismatches < 0) {
                                hardwareId = ki(settings.pb, settings.pc, settings.pi, settings.pa, settings.pd, settings.pe, true);
                                if (hardwareId.Length == 29) {
                                    mismatches = 0;
                                    if (settings.pd && settings.po.Substring(0, 4) != hardwareId.Substring(0, 4)) mismatches++;
                                    if (settings.pb && settings.po.Substring(5, 4) != hardwareId.Substring(5, 4)) mismatches++;
                                    if (settings.pc && settings.po.Substring(10, 4) != hardwareId.Substring(10, 4)) mismatches++;
                                    if (settings.pi && settings.po.Substring(15, 4) != hardwareId.Substring(15, 4)) mismatches++;
                                    if (settings.pa && settings.po.Substring(20, 4) != hardwareId.Substring(20, 4)) mismatches++;
                                    if (settings.pe && settings.po.Substring(25, 4) != hardwareId.Substring(25, 4)) mismatches++;
                                }

                                if (settings.pq - mismatches < 0) {
                                    hardwareId = kj();
                                    // An exact match with kj, provided it isn't j.ej(668), clears
                                    // every mismatch.
                                    if (settings.po == hardwareId && hardwareId != j.ej(668)) mismatches = 0;
                                }
                            }
                        }

                        // The final decision uses tolerance, not pq. For example, with pq 1 and
                        // tolerance 1, two differing groups trigger the km retry; if km shows one
                        // mismatch, 1 - 1 = 0 and the result is true.
                        if (tolerance - mismatches >= 0) return true;
                        else return false;
                    }
                    else {
                        // A kp id that isn't 29 characters long fails at once, with every flag
                        // false.
                        return false;
                    }
                }
        /// <summary>
        /// A candidate replaces the cache only when its ny is strictly larger, so on a tie the hp
        /// record, which is read first, wins.
        /// </summary>
        internal static void jr(ref t cache,  string keyPath,  bool includeAlternate) {
            if (includeAlternate) js(ref cache, keyPath, hp);
            js(ref cache, keyPath, ho);
        }
        /// <summary>
        /// Opens HKCU at keyPath + name + j.ej(300). When keyPath is null it tries r.md first and
        /// then r.mf. It parses value j.ej(672) with gs and gt. A missing key or value, or any
        /// parse error, leaves cache unchanged.
        /// </summary>
        internal static void js(ref t cache,  string keyPath,  string name) {
            try {
                string defaultPath = r.md;
                string fallbackPath = r.mf;
                string subKey = name + j.ej(300);
                RegistryKey root = null;
                root = Registry.CurrentUser;
                RegistryKey key = null;
                if (keyPath == null) {
                    key = root.OpenSubKey(defaultPath + subKey);
                    if (key == null) key = root.OpenSubKey(fallbackPath + subKey);
                } else key = root.OpenSubKey(keyPath + subKey);
                if (key != null) {
                    t candidate = new t();
                    candidate.of((string) key.GetValue(j.ej(672)), gs, gt);
                    if (cache == null) cache = candidate;
                    if (candidate.ny > cache.ny) cache = candidate;
                }
            } catch {
            }
        }
        /// <summary>
        /// Reads the file from the assembly's folder. It then derives a starting letter from the
        /// first UTF-8 byte of the file name: bytes above 26 keep only their low four bits, and 64
        /// is added. 'L' (76) gives 76 &amp; 15 = 12, which becomes 76, so ju tries 'M' first. An
        /// empty name throws at index 0, and the error is swallowed.
        /// </summary>
        internal static void jt(ref t cache,  Type type,  string name) {
            string fileName = ho;
            if (name != null && name.Length > 0) fileName = name;

            try {
                if (j.en(type.Assembly).ToString().Length > 0 && File.Exists(j.en(type.Assembly).ToString())) {
                    t candidate = new t();
                    string content = ku(Path.GetDirectoryName(j.en(type.Assembly).ToString()), fileName);
                    if (content != null && content.Length > 0) {
                        candidate.of(content, gs, gt);
                        if (cache == null) cache = candidate;
                        if (candidate.ny > cache.ny) cache = candidate;
                    }
                }

            } catch {
            }
            try {
                int letter = Encoding.UTF8.GetBytes(fileName)[0];

                letter = letter & 0xFF;
                if (letter > 26) letter = letter & 15;
                letter = letter + 64;

                ju(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName, letter, ref cache);
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo drive in drives) {
                    try {
                        // Only drives that are ready and whose format and upper-cased type equal
                        // j.ej(676) and j.ej(680) are searched.
                        if (drive.IsReady && drive.DriveFormat == j.ej(676) && drive.DriveType.ToString().ToUpper() == j.ej(680)) ju(drive.Name, fileName, letter, ref cache);
                    } catch {
                    }
                }
            } catch {
            }
        }
        /// <summary>
        /// Tries up to 26 letters after start, wrapping past 'Z' (90) to 'A' (65), and looks for
        /// folders matching the letter followed by j.ej(684). The first letter with a match ends
        /// the search, even if reading there fails or returns nothing. A GetDirectories exception
        /// stops the whole loop.
        /// </summary>
        private static void ju( string root,  string fileName,  int start, ref t cache) {
            try {
                byte letter = (byte) start;
                for (int i = 0; i < 26; i++) {
                    letter++;
                    if (letter > 90) letter = 65;
                    string[] folders = Directory.GetDirectories(root, Encoding.ASCII.GetString(new byte[] { letter }) + j.ej(684));
                    if (folders != null && folders.Length > 0) {
                        try {
                            t candidate = new t();
                            string content = ku(folders[0], fileName);
                            if (content != null && content.Length > 0) {
                                candidate.of(content, gs, gt);
                                if (cache == null) cache = candidate;
                                if (candidate.ny > cache.ny) cache = candidate;
                            }
                            break;
                        } catch {
                            break;
                        }
                    }
                }
            } catch {
            }
        }
        /// <summary>
        /// Reads ho before hp, the reverse of jr, so on a tie in ny the ho record is kept.
        /// </summary>
        internal static void jv(ref t cache,  string folder,  bool includeAlternate) {
            jw(ref cache, folder, ho);
            if (includeAlternate) jw(ref cache, folder, hp);
        }
        /// <summary>
        /// The path is built by plain concatenation, so subFolder (r.mg or folder) must carry its
        /// own separators. The file is read as UTF-16 bytes through kx.
        /// </summary>
        internal static void jw(ref t cache,  string folder, string fileName) {
            try {
                string subFolder = r.mg;
                if (folder != null) subFolder = folder;
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + subFolder + fileName)) {
                    t candidate = (
                        new t());
                    candidate.of(Encoding.Unicode.GetString(kx(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + subFolder + fileName)), gs, gt);
                    if (cache == null) cache = candidate;
                    if (candidate.ny > cache.ny) cache = candidate;
                }
            } catch {
            }
        }
        /// <summary>
        /// Writes the same serialized record, from cache.ok(gs, gt), to each store in turn. Each
        /// store has its own try, so one failure doesn't stop the others. A null cache makes every
        /// write throw and be skipped.
        /// </summary>
        internal static void jx(ref t cache,  Type type,  bool includeAlternate,  string name) {
            string fileName = ho;
            if (name != null && name.Length > 0) fileName = name;

            if (includeAlternate) {
                try {
                    string basePath = r.md;
                    string subKey = hp + j.ej(300);
                    RegistryKey root = Registry.CurrentUser;
                    // Each key is opened read-only, created if it is missing, and reopened
                    // writable, because the key returned by CreateSubKey is discarded. Writes go
                    // only under r.md, never under r.mf.
                    RegistryKey key = root.OpenSubKey(basePath + subKey);
                    if (key == null) {
                        root =  Registry.CurrentUser;
                        key = root.CreateSubKey(basePath + subKey);
                    }

                    root =  Registry.CurrentUser;
                    key = root.OpenSubKey(basePath + subKey, true);
                    if (key != null) {
                        string data = cache.ok(gs, gt);
                        key.SetValue(j.ej(672), data);
                        key.Close();
                    }
                } catch {
                }
            }
            try {
                string mainPath = r.md;
                string mainSubKey = fileName + j.ej(300);
                RegistryKey mainRoot = Registry.CurrentUser;
                RegistryKey mainKey = mainRoot.OpenSubKey(mainPath + mainSubKey);
                if (mainKey == null) {
                    mainRoot = Registry.CurrentUser;
                    mainKey = mainRoot.CreateSubKey(mainPath + mainSubKey);
                }

                mainRoot = Registry.CurrentUser;
                mainKey = mainRoot.OpenSubKey(mainPath + mainSubKey, true);
                if (mainKey != null) {
                    string mainData = cache.ok(gs, gt);
                    mainKey.SetValue(j.ej(672), mainData);
                    mainKey.Close();
                }
            } catch {
            }
            try {
                if (j.en(type.Assembly).ToString().Length > 0 && File.Exists(j.en(type.Assembly).ToString())) kt(Path.GetDirectoryName(j.en(type.Assembly).ToString()), fileName, cache.ok(gs, gt));
                } 
                catch {
                }
            try {
                int letter = Encoding.UTF8.GetBytes(fileName)[0];
                letter = letter & 0xFF;
                if (letter > 26) letter = letter & 15;
                letter = letter + 64;

                string content = cache.ok(gs, gt);
                jy(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName, content, letter);
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo drive in drives) {
                    try {
                        if (drive.IsReady && drive.DriveFormat == j.ej(676) && drive.DriveType.ToString().ToUpper() == j.ej(680)) jy(drive.Name, fileName, content, letter);
                    } catch {
                    }
                }
            } catch {
            }
            try {
                // FileMode.Create truncates an existing file. If the folder doesn't exist, the
                // exception is swallowed.
                FileStream file = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + r.mg + fileName, FileMode.Create, FileAccess.ReadWrite);
                byte[] bytes = Encoding.Unicode.GetBytes(cache.ok(gs, gt));
                file.Write(bytes, 0, bytes.Length);
                file.Close();
            } catch {
            }
        }
        /// <summary>
        /// Writes into the first folder matching the letter pattern, starting after start and
        /// wrapping from 'Z' to 'A'. Unlike ju, a failed write doesn't stop the loop, so the next
        /// letter is tried.
        /// </summary>
        private static void jy( string root,  string fileName,  string content,  int start) {
            try {
                byte letter = (byte) start;
                for (int i = 0; i < 26; i++) {
                    letter++;
                    if (letter > 90) letter = 65;
                    string[] folders = Directory.GetDirectories(root, Encoding.ASCII.GetString(new byte[] { letter }) + j.ej(684));
                    if (folders != null && folders.Length > 0) {
                        try {
                            // The loop ends only after a write succeeds.
                            kt(folders[0], fileName, content);
                            break;
                        } catch {
                        }
                    }
                }
            } catch {
            }
        }
    }
}
