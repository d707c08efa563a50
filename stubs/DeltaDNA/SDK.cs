// DeltaDNA stand-in: the analytics SDK. Events are recorded with their parameters in RecordedEvents; Upload marks them uploaded, to nowhere, and with background upload on each event is uploaded as it is recorded.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class SDK : Singleton<SDK>
	{
		public class RecordedEvent
		{
			public string Name;
			public Dictionary<string, object> Parameters;
			public bool Uploaded;
		}

		private readonly List<RecordedEvent> recordedEvents = new List<RecordedEvent>();

		public bool BackgroundEventUpload { get; set; }

		public List<RecordedEvent> RecordedEvents
		{
			get { return this.recordedEvents; }
		}

		public void RecordEvent(string eventName, EventBuilder eventParams)
		{
			RecordedEvent e = new RecordedEvent();
			e.Name = eventName;
			// The parameters are copied as they are now, as the real SDK serialises them when recording.
			e.Parameters = eventParams != null ? new Dictionary<string, object>(eventParams.ToDictionary()) : new Dictionary<string, object>();
			this.recordedEvents.Add(e);
			UnityEngine.Engine.Record("DeltaDNA", "event " + eventName + " " + Newtonsoft.Json.JsonConvert.SerializeObject(e.Parameters));
			e.Uploaded = this.BackgroundEventUpload;
		}

		// The older name of RecordEvent.
		public void TriggerEvent(string eventName, EventBuilder eventParams)
		{
			this.RecordEvent(eventName, eventParams);
		}

		public void Upload()
		{
			foreach (RecordedEvent e in this.recordedEvents)
			{
				e.Uploaded = true;
			}
		}
	}
}
