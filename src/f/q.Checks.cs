using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace f
{
	internal partial class q : LicenseProvider
	{
		[LicenseProvider(typeof(q))]
		private class LicensedComponent
		{
			private void Validate()
			{
				LicenseManager.Validate(Type.GetTypeFromHandle(c.o.e53w34m968awCm9P85taUZe(33554473)));
			}
		}

		private class SimpleLicense : License
		{
			private object owner;

			private string key;

			public SimpleLicense(object owner, string key)
			{
				this.owner = owner;
				this.key = key;
			}

			public override string LicenseKey
			{
				get
				{
					return key;
				}
			}

			public override void Dispose()
			{
			}
		}

		internal partial class EL : SoapHttpClientProtocol
		{
			[SoapDocumentMethod("http://tempuri.org/Activate", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
			[return: XmlElement(DataType = "base64Binary")]
			public byte[] Activate([XmlElement(DataType = "base64Binary")] byte[] license)
			{
				object[] array = Invoke(a.j.ej(1444), new object[1] { license });
				return (byte[])array[0];
			}

			public IAsyncResult BeginActivate(byte[] license, AsyncCallback callback, object asyncState)
			{
				return BeginInvoke(a.j.ej(1444), new object[1] { license }, callback, asyncState);
			}

			public byte[] EndActivate(IAsyncResult asyncResult)
			{
				object[] array = EndInvoke(asyncResult);
				return (byte[])array[0];
			}

			public event s4 ActivateCompleted
			{
				add
				{
					s4 s = this.tZ;
					s4 s2;
					do
					{
						s2 = s;
						s4 value2 = (s4)Delegate.Combine(s2, value);
						s = Interlocked.CompareExchange(ref this.tZ, value2, s2);
					}
					while ((object)s != s2);
				}
				remove
				{
					s4 s = this.tZ;
					s4 s2;
					do
					{
						s2 = s;
						s4 value2 = (s4)Delegate.Remove(s2, value);
						s = Interlocked.CompareExchange(ref this.tZ, value2, s2);
					}
					while ((object)s != s2);
				}
			}

			public void ActivateAsync(byte[] license)
			{
				ActivateAsync(license, null);
			}

			public void ActivateAsync(byte[] license, object userState)
			{
				if (Un == null)
				{
					Un = OnActivateCompleted;
				}
				InvokeAsync(a.j.ej(1444), new object[1] { license }, Un, userState);
			}

			private void OnActivateCompleted(object arg)
			{
				if (this.tZ != null)
				{
					InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
					this.tZ(this, new ActivateCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
				}
			}

			public new void CancelAsync(object userState)
			{
				base.CancelAsync(userState);
			}
		}

		[GeneratedCode("wsdl", "2.0.50727.42")]
		[DebuggerStepThrough]
		[DesignerCategory("code")]
		internal class ActivateCompletedEventArgs : AsyncCompletedEventArgs
		{
			private object[] results;

			public byte[] Result
			{
				get
				{
					base.RaiseExceptionIfNecessary();
					return (byte[])results[0];
				}
			}

			internal ActivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
				: base(exception, cancelled, userState)
			{
				this.results = results;
			}
		}

		private class DelayedCheck
		{
			internal static Timer timer;

			private static bool done = false;

			private static object syncRoot = new object();

			internal static void OnTimer(object state)
			{
				bool lockTaken = false;
				object obj = null;
				try
				{
					Monitor.Enter(obj = syncRoot, ref lockTaken);
					if (!done && hh)
					{
						done = true;
						jo(true);
						Stop();
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}

			public static void Stop()
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				timer = null;
			}
		}

		internal class ActivationHeartbeat
		{
			internal static ActivationHeartbeat Current;

			internal Timer timer;

			private ulong licenseId;

			private byte[] payload;

			private int timeoutSeconds;

			private string serverUrl;

			private DateTime lastResponse;

			private Guid sessionId;

			private int interval;

			private u settings;

			internal static void HandleLicenseLost(u settings)
			{
				if (settings.qx)
				{
					string message = settings.ri;
					if (settings.ql)
					{
						if (hj)
						{
							ExitTimer.timer = new Timer(new ExitTimer().OnTimer, null, hl, 30000);
						}
						try
						{
							kc(Process.GetCurrentProcess().MainWindowHandle, false);
						}
						catch
						{
						}
					}
					ShowMessage(message);
				}
				if (settings.ql)
				{
					try
					{
						kf(kg(), 1);
					}
					catch
					{
					}
				}
			}

			public ActivationHeartbeat(ulong licenseId, byte[] payload, Guid sessionId, int timeoutSeconds, string serverUrl, int interval, u settings)
			{
				this.licenseId = licenseId;
				this.payload = payload;
				this.sessionId = sessionId;
				this.timeoutSeconds = timeoutSeconds;
				this.serverUrl = serverUrl;
				this.interval = interval;
				this.settings = settings;
				lastResponse = DateTime.Now;
			}

			public void Stop()
			{
				if (timer != null)
				{
					try
					{
						timer.Change(-1, -1);
						timer.Dispose();
						timer = null;
					}
					catch
					{
					}
				}
				Current = null;
			}

			internal void OnTimer(object state)
			{
				if ((DateTime.Now - this.lastResponse).TotalSeconds > (double)this.timeoutSeconds)
				{
					if (SF.RV.m9K().v9y)
					{
						SF.RV.m9K().D95 = IW.S6.SENTINEL_LOCAL_STATE_STOPPED;
					}
					else
					{
						if (SF.RV.m9K().axl() == Q0.ps.HDD)
						{
							SF.RV.m9K().oxy(IW.S6.SENTINEL_LOCAL_STATE_STOPPED);
						}
						if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
						{
							SF.RV.m9K().LxW(IW.S6.SENTINEL_LOCAL_STATE_STOPPED);
						}
					}
					Stop();
					SF.RV.m9v();
					HandleLicenseLost(settings);
					return;
				}
				try
				{
					byte[] bytes = BitConverter.GetBytes(this.licenseId);
					RandomNumberGenerator random = RandomNumberGenerator.Create();
					byte[] array = new byte[8];
					random.GetBytes(array);
					byte[] array2 = new byte[33 + this.payload.Length];
					array2[0] = 1;
					Array.Copy(bytes, 0, array2, 1, 8);
					Array.Copy(array, 0, array2, 9, 8);
					Array.Copy(this.sessionId.ToByteArray(), 0, array2, 17, 16);
					Array.Copy(this.payload, 0, array2, 33, this.payload.Length);
					v v = new v(serverUrl);
					byte[] array3 = v.sc(array2);
					if (array3 != null && array3.Length >= 8)
					{
						byte[] array4 = new byte[0];
						SymmetricAlgorithm symmetricAlgorithm = a.j.ef();
						symmetricAlgorithm.Mode = CipherMode.CBC;
						ICryptoTransform transform = symmetricAlgorithm.CreateDecryptor(gs, gt);
						MemoryStream memoryStream = new MemoryStream();
						CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
						cryptoStream.Write(array3, 0, array3.Length);
						cryptoStream.FlushFinalBlock();
						array4 = memoryStream.ToArray();
						memoryStream.Close();
						cryptoStream.Close();
						if (array4 != null && array4.Length == 8 && jh(array4, array, 0, 0, 8))
						{
							this.lastResponse = DateTime.Now;
						}
					}
				}
				catch
				{
				}
			}
		}

		internal class ServerSession
		{
			private static Dictionary<string, ServerSession> sessions = new Dictionary<string, ServerSession>();

			internal static void StopAll()
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					foreach (KeyValuePair<string, ServerSession> item in sessions)
					{
						item.Value.StopTimer();
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal static void Stop(string key)
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					if (sessions.ContainsKey(key))
					{
						sessions[key].StopTimer();
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal static int Count()
			{
				return sessions.Count;
			}

			internal static void CloseAll()
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					foreach (KeyValuePair<string, ServerSession> item in sessions)
					{
						item.Value.CloseChannel();
					}
					sessions.Clear();
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal static void Remove(string key)
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					if (sessions.ContainsKey(key))
					{
						sessions[key].CloseChannel();
						sessions.Remove(key);
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal static void Clear()
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					sessions.Clear();
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal string Id = Guid.NewGuid().ToString();

			internal static void Add(string key, ServerSession session)
			{
				sessions.Add(key, session);
			}

			internal Timer timer;

			private ulong licenseId;

			private byte[] payload;

			private int timeoutSeconds;

			private string serverUrl;

			private DateTime lastResponse;

			private Guid sessionId;

			private int interval;

			private hKbV0NIkrxmjDtgaD7cJbeLP channel;

			private u settings;

			internal NetTcpBinding TcpBinding;

			internal NetworkCredential Credential;

			internal string ServerAddress;

			private ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP> factory;

			private bool connecting;

			private static void OnLicenseLost(u settings)
			{
				ActivationHeartbeat.HandleLicenseLost(settings);
			}

			public ServerSession(ulong licenseId, byte[] payload, Guid sessionId, int timeoutSeconds, string serverUrl, int interval, u settings, hKbV0NIkrxmjDtgaD7cJbeLP channel, ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP> factory)
			{
				this.licenseId = licenseId;
				this.payload = payload;
				this.sessionId = sessionId;
				this.timeoutSeconds = timeoutSeconds;
				this.serverUrl = serverUrl;
				this.interval = interval;
				this.settings = settings;
				this.channel = channel;
				lastResponse = DateTime.Now;
				this.factory = factory;
			}

			public void StopTimer()
			{
				if (timer != null)
				{
					try
					{
						timer.Change(-1, -1);
						timer.Dispose();
						timer = null;
					}
					catch
					{
					}
				}
			}

			internal void CloseChannel()
			{
				IChannel communicationObject = null;
				try
				{
					try
					{
						if (channel != null)
						{
							communicationObject = (IChannel)channel;
							if (communicationObject.State != CommunicationState.Faulted)
							{
								communicationObject.Close();
							}
							else
							{
								communicationObject.Abort();
							}
						}
					}
					catch
					{
						if (communicationObject != null)
						{
							communicationObject.Abort();
						}
					}
				}
				catch
				{
				}
				finally
				{
					channel = null;
				}
			}

			internal void Connect()
			{
				connecting = true;
				try
				{
					channel = factory.CreateChannel();
				}
				catch
				{
					try
					{
						ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP> channelFactory = new ChannelFactory<hKbV0NIkrxmjDtgaD7cJbeLP>(TcpBinding, new EndpointAddress(new Uri(ServerAddress)));
						if (Credential != null)
						{
							channelFactory.Credentials.Windows.ClientCredential = Credential;
						}
						factory = channelFactory;
						channel = factory.CreateChannel();
					}
					catch
					{
					}
				}
				connecting = false;
			}

			internal static void HeartbeatAll(object state)
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					foreach (KeyValuePair<string, ServerSession> item in sessions)
					{
						item.Value.Heartbeat(state);
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal static void HeartbeatOne(object state, string key)
			{
				bool lockTaken = false;
				Dictionary<string, ServerSession> dictionary = null;
				try
				{
					Monitor.Enter(dictionary = sessions, ref lockTaken);
					if (sessions.ContainsKey(key))
					{
						sessions[key].Heartbeat(state);
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			internal void Heartbeat(object state)
			{
				if (connecting)
				{
					return;
				}
				if (channel == null)
				{
					Connect();
				}
				if (channel != null)
				{
					try
					{
						byte[] bytes = BitConverter.GetBytes(licenseId);
						RandomNumberGenerator random = RandomNumberGenerator.Create();
						byte[] array = new byte[8];
						random.GetBytes(array);
						byte[] array2 = new byte[33 + payload.Length];
						if (state is bool && (bool)state)
						{
							array2[0] = 2;
						}
						else
						{
							array2[0] = 1;
						}
						Array.Copy(bytes, 0, array2, 1, 8);
						Array.Copy(array, 0, array2, 9, 8);
						Array.Copy(sessionId.ToByteArray(), 0, array2, 17, 16);
						Array.Copy(payload, 0, array2, 33, payload.Length);
						byte[] array3 = channel.EIGwTGOrLkVIf0FnPhJw9iR(array2);
						if (array3 != null && array3.Length >= 8)
						{
							byte[] entrails = array3;
							if (u.rs(entrails))
							{
								MemoryStream memoryStream = new MemoryStream(entrails);
								BinaryReader binaryReader = new BinaryReader(memoryStream);
								memoryStream.Position = 0L;
								byte[] second = binaryReader.ReadBytes(binaryReader.ReadInt32());
								byte[] first = binaryReader.ReadBytes((int)(memoryStream.Length - 4 - second.Length));
								binaryReader.Close();
								if (jh(array, first, 0, 0, 8) && jh(sessionId.ToByteArray(), first, 0, 8, 16))
								{
									lastResponse = DateTime.Now;
								}
							}
						}
					}
					catch
					{
						try
						{
							CloseChannel();
						}
						catch
						{
						}
						try
						{
							Connect();
						}
						catch
						{
						}
					}
				}
				if ((DateTime.Now - lastResponse).TotalSeconds > (double)timeoutSeconds)
				{
					if (SF.RV.m9K().v9y)
					{
						SF.RV.m9K().D95 = IW.S6.SENTINEL_LOCAL_STATE_STOPPED;
					}
					else
					{
						if (SF.RV.m9K().axl() == Q0.ps.HDD)
						{
							SF.RV.m9K().oxy(IW.S6.SENTINEL_LOCAL_STATE_STOPPED);
						}
						if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
						{
							SF.RV.m9K().LxW(IW.S6.SENTINEL_LOCAL_STATE_STOPPED);
						}
					}
					StopTimer();
					SF.RV.y93(Id);
					SF.RV.m9v();
					OnLicenseLost(settings);
				}
			}
		}

		private class LimitCounter
		{
			internal int Limit;

			internal int Count;
		}

		private class AssemblyCheck
		{
			internal static AssemblyCheck Current;

			internal Timer timer;

			internal LimitCounter counter;

			private bool counted;

			private u settings;

			private Assembly assembly;

			public AssemblyCheck(u settings, Assembly assembly)
			{
				this.assembly = assembly;
				this.settings = settings;
			}

			public void Stop()
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				Current = null;
			}

			internal void OnTimer(object state)
			{
				try
				{
					timer.Dispose();
				}
				catch
				{
				}
				if (!counted)
				{
					counter.Count++;
					counted = true;
				}
				try
				{
					if ((settings.qi && counter.Limit <= counter.Count) || (!settings.qi && counter.Count > 0))
					{
						if (settings != null && settings.pg)
						{
							SF.RV.m9K().Dxa(IW.S6.SENTINEL_INVALID_PARAM);
						}
						else
						{
							SF.RV.m9K().Dxa(IW.S6.SENTINEL_USER_LIMIT);
						}
						if (SF.RV.m9K().axl() == Q0.ps.HDD)
						{
							SF.RV.m9K().oxy(SF.RV.m9K().Ixw());
						}
						if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
						{
							SF.RV.m9K().LxW(SF.RV.m9K().Ixw());
						}
						if (settings.qq)
						{
							if (settings.ql)
							{
								if (hj)
								{
									ExitTimer.timer = new Timer(new ExitTimer().OnTimer, null, hl, 30000);
								}
								try
								{
									kc(Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch
								{
								}
							}
							string message = settings.rf;
							ShowMessage(message);
						}
						if (settings.ql)
						{
							try
							{
								kf(kg(), 1);
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		private class ExitTimer
		{
			internal static Timer timer;

			internal void OnTimer(object state)
			{
				timer.Dispose();
				try
				{
					kf(kg(), 1);
				}
				catch
				{
				}
			}
		}

		private class ExpirationCheck
		{
			internal static ExpirationCheck Current;

			internal Timer timer;

			internal LimitCounter counter;

			private bool counted;

			private u settings;

			private t state;

			private Type stateType;

			private byte[] firstData = new byte[0];

			private byte[] secondData = new byte[0];

			public ExpirationCheck(u settings, t state, Type stateType, byte[] firstData, byte[] secondData)
			{
				this.settings = settings;
				this.state = state;
				this.stateType = stateType;
				this.firstData = firstData;
				this.secondData = secondData;
			}

			public void Stop()
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				Current = null;
			}

			internal void OnTimer(object e)
			{
				bool lockTaken = false;
				object obj = null;
				try
				{
					Monitor.Enter(obj = ge, ref lockTaken);
					if (DateTime.Compare(DateTime.Now, state.nr) >= 0)
					{
						state.nr = DateTime.Now;
						jx(ref state, stateType, true, null);
					}
					if (DateTime.Compare(state.nr, settings.px) >= 0)
					{
						if (!counted)
						{
							counter.Count++;
							counted = true;
						}
						if ((settings.qi && counter.Limit <= counter.Count) || (!settings.qi && counter.Count > 0))
						{
							try
							{
								if (settings != null && settings.pg)
								{
									SF.RV.m9K().Dxa(IW.S6.SENTINEL_INVALID_PARAM);
								}
								else
								{
									SF.RV.m9K().Dxa(IW.S6.SENTINEL_USER_LIMIT);
								}
								if (SF.RV.m9K().axl() == Q0.ps.HDD)
								{
									SF.RV.m9K().oxy(SF.RV.m9K().Ixw());
								}
								if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
								{
									SF.RV.m9K().LxW(SF.RV.m9K().Ixw());
								}
								timer.Dispose();
								if (settings.qo)
								{
									string text = settings.ra;
									text = text.Replace(r.mv, settings.px.ToString());
									text = text.Replace(r.mw, DateTime.Now.ToString());
									if (settings.ql)
									{
										if (hj)
										{
											ExitTimer.timer = new Timer(new ExitTimer().OnTimer, null, hl, 30000);
										}
										try
										{
											kc(Process.GetCurrentProcess().MainWindowHandle, false);
										}
										catch
										{
										}
									}
									ShowMessage(text);
								}
								if (settings.ql)
								{
									try
									{
										kf(kg(), 1);
									}
									catch
									{
									}
								}
								return;
							}
							catch
							{
								return;
							}
						}
						return;
					}
					return;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		private class UsageDaysCheck
		{
			internal static UsageDaysCheck Current;

			internal Timer timer;

			private u settings;

			private t state;

			internal LimitCounter counter;

			private bool counted;

			private Type stateType;

			private byte[] firstData = new byte[0];

			private byte[] secondData = new byte[0];

			public UsageDaysCheck(u settings, t state, Type stateType, byte[] firstData, byte[] secondData)
			{
				this.settings = settings;
				this.state = state;
				this.stateType = stateType;
				this.firstData = firstData;
				this.secondData = secondData;
			}

			public void Stop()
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				Current = null;
			}

			internal void OnTimer(object e)
			{
				bool lockTaken = false;
				object obj = null;
				try
				{
					Monitor.Enter(obj = ge, ref lockTaken);
					int nx = state.nx;
					if (nx != state.nx + Math.Abs(DateTime.Now.Subtract(state.ns).Days))
					{
						if (DateTime.Now.CompareTo(state.ns) > 0)
						{
							state.nx += Math.Abs(DateTime.Now.Subtract(state.ns).Days);
						}
						DateTime ns = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
						state.ns = ns;
						SF.RV.m9K().dxC(state.nx);
						jx(ref state, stateType, true, null);
					}
					if (state.nx > settings.pv)
					{
						if (!counted)
						{
							counter.Count++;
							counted = true;
						}
						if ((settings.qi && counter.Limit <= counter.Count) || (!settings.qi && counter.Count > 0))
						{
							try
							{
								if (settings != null && settings.pg)
								{
									SF.RV.m9K().Dxa(IW.S6.SENTINEL_INVALID_PARAM);
								}
								else
								{
									SF.RV.m9K().Dxa(IW.S6.SENTINEL_USER_LIMIT);
								}
								if (SF.RV.m9K().axl() == Q0.ps.HDD)
								{
									SF.RV.m9K().oxy(SF.RV.m9K().Ixw());
								}
								if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
								{
									SF.RV.m9K().LxW(SF.RV.m9K().Ixw());
								}
								timer.Dispose();
								if (settings.qn)
								{
									int num = settings.pv - state.nx;
									if (num < 0)
									{
										num = 0;
									}
									string text = settings.qz;
									text = text.Replace(r.mr, state.nx.ToString());
									text = text.Replace(r.mu, settings.pv.ToString());
									text = text.Replace(r.ms, num.ToString());
									if (settings.ql)
									{
										if (hj)
										{
											ExitTimer.timer = new Timer(new ExitTimer().OnTimer, null, hl, 30000);
										}
										try
										{
											kc(Process.GetCurrentProcess().MainWindowHandle, false);
										}
										catch
										{
										}
									}
									ShowMessage(text);
								}
								if (settings.ql)
								{
									try
									{
										kf(kg(), 1);
									}
									catch
									{
									}
								}
								return;
							}
							catch
							{
								return;
							}
						}
						return;
					}
					return;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		private class RunCountCheck
		{
			internal static RunCountCheck Current;

			internal Timer timer;

			private u settings;

			private t state;

			internal LimitCounter counter;

			private bool counted;

			private Type stateType;

			private byte[] firstData = new byte[0];

			private byte[] secondData = new byte[0];

			public RunCountCheck(u settings, t state, Type stateType, byte[] firstData, byte[] secondData)
			{
				this.settings = settings;
				this.state = state;
				this.stateType = stateType;
				this.firstData = firstData;
				this.secondData = secondData;
			}

			public void Stop()
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				Current = null;
			}

			internal void OnTimer(object e)
			{
				bool lockTaken = false;
				object obj = null;
				try
				{
					Monitor.Enter(obj = ge, ref lockTaken);
					state.nw++;
					SF.RV.m9K().Bdj(state.nw);
					jx(ref state, stateType, true, null);
					if (state.nw >= settings.qd)
					{
						if (!counted)
						{
							counter.Count++;
							counted = true;
						}
						if ((settings.qi && counter.Limit <= counter.Count) || (!settings.qi && counter.Count > 0))
						{
							if (settings != null && settings.pg)
							{
								SF.RV.m9K().Dxa(IW.S6.SENTINEL_INVALID_PARAM);
							}
							else
							{
								SF.RV.m9K().Dxa(IW.S6.SENTINEL_USER_LIMIT);
							}
							if (SF.RV.m9K().axl() == Q0.ps.HDD)
							{
								SF.RV.m9K().oxy(SF.RV.m9K().Ixw());
							}
							if (SF.RV.m9K().axl() == Q0.ps.ExternalAssembly)
							{
								SF.RV.m9K().LxW(SF.RV.m9K().Ixw());
							}
							timer.Dispose();
							if (settings.qu)
							{
								int num = settings.qd - state.nw;
								if (num < 0)
								{
									num = 0;
								}
								string text = settings.re;
								text = text.Replace(r.nb, state.nw.ToString());
								text = text.Replace(r.nc, settings.qd.ToString());
								text = text.Replace(r.mt, num.ToString());
								if (settings.ql)
								{
									if (hj)
									{
										ExitTimer.timer = new Timer(new ExitTimer().OnTimer, null, hl, 30000);
									}
									try
									{
										kc(Process.GetCurrentProcess().MainWindowHandle, false);
									}
									catch
									{
									}
								}
								ShowMessage(text);
							}
							if (settings.ql)
							{
								try
								{
									kf(kg(), 1);
								}
								catch
								{
								}
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		internal partial class J2 : RSA
		{
			private const int BlockTypeSignature = 1;

			private const int BlockTypeEncryption = 2;

			internal static byte[] sharedBytes;

			internal int keyLength;

			internal gm modulus;

			internal gm exponent;

			internal gm primeP;

			internal gm primeQ;

			internal gm dp;

			internal gm dq;

			internal gm inverseQ;

			internal gm d;

			public J2()
			{
				keyLength = 256;
			}

			public J2(int keySize)
			{
				keyLength = keySize / 8;
			}

			public override void FromXmlString(string xmlString)
			{
				StringReader input = new StringReader(xmlString);
				System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(input);
				xmlTextReader.XmlResolver = null;
				modulus = null;
				exponent = null;
				primeP = null;
				primeQ = null;
				dp = null;
				dq = null;
				inverseQ = null;
				d = null;
				while (true)
				{
					switch (xmlTextReader.MoveToContent())
					{
					case System.Xml.XmlNodeType.None:
						return;
					case System.Xml.XmlNodeType.Element:
					{
						string name = xmlTextReader.Name;
						if (O4S(xmlTextReader, name, a.j.ej(1448), ref modulus))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1452), ref exponent))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1456), ref primeP))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1460), ref primeQ))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1464), ref dp))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1468), ref dq))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1472), ref inverseQ))
						{
							continue;
						}
						if (O4S(xmlTextReader, name, a.j.ej(1040), ref d))
						{
							continue;
						}
						xmlTextReader.ReadString();
						continue;
					}
					case System.Xml.XmlNodeType.EndElement:
						break;
					default:
						throw new ArgumentException();
					}
					xmlTextReader.ReadEndElement();
				}
			}

			public override void ImportParameters(RSAParameters parameters)
			{
				modulus = new gm(parameters.Modulus);
				exponent = new gm(parameters.Exponent);
				primeP = (object.ReferenceEquals(parameters.P, null) ? null : new gm(parameters.P));
				primeQ = (object.ReferenceEquals(parameters.Q, null) ? null : new gm(parameters.Q));
				dp = (object.ReferenceEquals(parameters.DP, null) ? null : new gm(parameters.DP));
				dq = (object.ReferenceEquals(parameters.DQ, null) ? null : new gm(parameters.DQ));
				inverseQ = (object.ReferenceEquals(parameters.InverseQ, null) ? null : new gm(parameters.InverseQ));
				d = (object.ReferenceEquals(parameters.D, null) ? null : new gm(parameters.D));
			}

			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters result = default(RSAParameters);
				result.Modulus = modulus.m4s();
				result.Exponent = exponent.m4s();
				if (includePrivateParameters)
				{
					result.P = primeP.m4s();
					result.Q = primeQ.m4s();
					result.DP = dp.m4s();
					result.DQ = dq.m4s();
					result.InverseQ = inverseQ.m4s();
					result.D = d.m4s();
				}
				return result;
			}

			public byte[] ApplyPublicKey(byte[] data)
			{
				if (data.Length != keyLength)
				{
					throw new ArgumentException(a.j.ej(1476));
				}
				if (object.ReferenceEquals(modulus, null))
				{
					throw new ArgumentException(a.j.ej(1480));
				}
				gm gm = new gm(data);
				if (gm >= modulus)
				{
					throw new ArgumentException(a.j.ej(1484));
				}
				gm = gm.F4Q(exponent, modulus);
				byte[] bytes = gm.m4s();
				return O4j(bytes, keyLength);
			}
		}
	}
}
