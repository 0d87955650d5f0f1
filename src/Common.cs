using System;
using System.Windows.Forms;

using Bosch.VideoSDK.GCALib;

namespace CompleteCSharpSample
{
	/// <summary>
	/// Enums
	/// </summary>
	public enum ArchitectureType
	{
		/// <summary>
		/// Value names are used as they stand; x64 equals 0 and x86 equals 1.
		/// </summary>
		x64,
		x86
	}

	/// <summary>
	/// Interfaces
	/// </summary>
	// Marks classes that are containers for other nodes which have end types
	public interface IEndNodeControl
	{
		void ShowEndNodes();
	}

	// Marks classes that implement a single value as text in the UI
	public interface ISingleValueEdit
	{
		void SetValue(object val);
		string GetValue();
	}

	/// <summary>
	/// Marks classes that act as sinks in connection with source nodes for which they are responsible
	/// </summary>
	public interface ISinkNode
	{
		string Name { get;	}
		Guid SinkGuid { get; }
		ISourceNode[] ConnectedSourceNodes { get; }
		
		bool IsCompatible(ISourceNode sourceNode);

		void ConnectTo( ISourceNode sourceNode);
		void DisconnectFrom( ISourceNode sourceNode);
	}

	public interface ISizeRestorer
	{
		event InitialResizeFinishedEventDelegate InitialResizeFinishedEvent;
	}

	/// <summary>
	/// Marks classes that act as sources in connection with sink nodes for which they are responsible.
	/// </summary>
	public interface ISourceNode
	{
		string Name { get; }
		Guid SourceGuid { get; }
		ISinkNode[] ConnectedSinkNodes { get; }
	}

	/// <summary>
	/// Marks classes that act as startables
	/// </summary>
	public interface IStartableNode
	{
		string Name { get; }
		Guid StartableGuid { get; }
		bool IsRunning { get; }
		string Progress { get; }

		void Start();
		void Stop();

		Object Parent { get; }

		event StartedEventDelegate StartedEvent;
		event FinishedEventDelegate FinishedEvent;
	}

	/// <summary>
	/// Marks classes that have to maintain a collection (list) of states
	/// </summary>
	public interface IStateOwner
	{
		void Add(object state);
		void Remove(object state);

		Boolean Contains(object state);
	}

	/// <summary>
	/// This interface is for cameos
	/// </summary>
	public interface IVsdkCameo : IVsdkEventReceiver, ISinkNode
	{
		VsdkVcaConfig VcaConfig { get; }
		VsdkCameoInformation CameoInformation { get; }
		VsdkDataStream ConnectedDataStream { get; }
		event FirstFrameEventReceivedDelegate FirstFrameEventReceivedEvent;

		Bosch.VideoSDK.AxCameoLib.AxCameo GetCameoControl();
		void Init();
		void Cleanup();
		VsdkCameoImageObject GetImageObject();
		void SetState(StateCameo state);
		void GetProperties(StateCameo state);
		void SetDigitalZoom(int digitalZoomX, int digitalZoomY, int digitalZoomWidth, int digitalZoomHeight);
	}

	/// <summary>
	/// Interface for double buffered cameo host
	/// </summary>
	public interface IVsdkDoubleBufferedCameoHost
	{
		void RequestSwitch(int row, int column);
	}

	/// <summary>
	/// Marks classes that implement the IVsdkEventReceiver interface, i.e. they have
	/// a delegate that can be registered in order to receive events from a VSDK object.
	/// </summary>
	public interface IVsdkEventReceiver
	{
		event EventReceivedDelegate EventReceivedEvent;
	}

	/// <summary>
	/// Delegates
	/// </summary>
	public delegate void EventReceivedDelegate(Object receiver);
	public delegate void FinishedEventDelegate(IStartableNode sender);
	public delegate void FirstFrameEventReceivedDelegate(int row, int column);

	/// <summary>
	/// Unsigned so that values at or above 0x80000000 fit without casts; Other and
	/// IgnoreAndFixLater are outside the normal failure codes.
	/// </summary>
	public enum HRESULT  : uint
	{
		S_OK = 0,
		E_FAIL = 0x80004005,
		E_UNEXPECTED = 0x8000FFFF,
		E_NOTIMPL = 0x80004001,
		E_INVALIDARG = 0x80070057,
		/// <summary>
		/// Value reserved for results that do not match a listed code.
		/// </summary>
		Other = 0xfffffffe,
		/// <summary>
		/// Abort is skipped when this value is returned, as for E_NOTIMPL when reading track times.
		/// </summary>
		IgnoreAndFixLater = 0xffffffff
	};
}
