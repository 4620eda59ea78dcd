// Replaces the Spine runtime (namespace Spine) as the game calls it, with the project's own additions
// (Event's effect fields, Attachment.eDyeingType). Keeps skeleton data, bones, slots and animation
// state (tracks, time, Start/End/Event/Complete callbacks); no mesh is built. The tree's own
// Timeline, AttachmentLoader, AttachmentType and AtlasTypes files complete the namespace.
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name;
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        [System.Flags]
        public enum eAttachType { None = 0, Bone = 1, Slot = 2, UsePos = 4, UseRot = 8, FollowPos = 16, FollowRot = 32 }
        public enum eEventType { None, eff_, sfx_, sui_ }

        public EventData Data;
        public eEventType EventType;
        public eAttachType AttachType;
        public string AttachTargetName, PrefabName, UniqueKey, CustomString0;
        public bool IsAddPrefab;

        public Event(EventData data) { Data = data; }

        public static bool IsFollow(eAttachType type)
        {
            return (type & (eAttachType.FollowPos | eAttachType.FollowRot)) != 0;
        }
    }

    public abstract class Attachment
    {
        public enum eDyeingType { Eye, Hair, Body, CA, CB, Max }
        public string Name;
        protected Attachment(string name) { Name = name; }
    }

    public class RegionAttachment : Attachment { public RegionAttachment(string name) : base(name) { } }
    public class MeshAttachment : Attachment { public MeshAttachment(string name) : base(name) { } }
    public class SkinnedMeshAttachment : Attachment { public SkinnedMeshAttachment(string name) : base(name) { } }
    public class BoundingBoxAttachment : Attachment { public BoundingBoxAttachment(string name) : base(name) { } }

    public class Skin
    {
        public string Name;
        public Skin(string name) { Name = name; }
    }

    public class AtlasPage { }

    public class Animation
    {
        public string Name;
        public List<Timeline> Timelines;
        public float duration;
        public float Duration { get { return duration; } set { duration = value; } }

        public Animation(string name, List<Timeline> timelines, float duration)
        {
            Name = name;
            Timelines = timelines;
            this.duration = duration;
        }

        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, List<Event> events)
        {
            if (loop && duration > 0)
            {
                time %= duration;
                lastTime %= duration;
            }
            foreach (Timeline timeline in Timelines)
                timeline.Apply(skeleton, lastTime, time, events, 1);
        }
    }

    public class SkeletonData
    {
        public List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string name)
        {
            return Animations.Find(a => a.Name == name);
        }
    }

    public class Bone
    {
        public string Name;
        public float WorldX, WorldY, WorldRotation;
        public Bone(string name) { Name = name; }
    }

    public class Slot
    {
        public string Name;
        public Bone Bone;
        public Attachment Attachment;
        public Slot(string name, Bone bone) { Name = name; Bone = bone; }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public List<Bone> Bones = new List<Bone>();
        public List<Slot> Slots = new List<Slot>();
        public bool FlipX;

        public Skeleton(SkeletonData data) { this.data = data; }

        public Bone FindBone(string name) { return Bones.Find(b => b.Name == name); }

        public Slot FindSlot(string name) { return Slots.Find(s => s.Name == name); }

        // Bones keep their place: no timeline here moves them.
        public void SetBonesToSetupPose() { }
    }

    public class AnimationStateData
    {
        public SkeletonData SkeletonData;
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop, Ended;
        public float Time, LastTime, Delay;
        public TrackEntry Next;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        // Length of an animation the skeleton data does not know.
        public const float DefaultDuration = 1f;

        public AnimationStateData Data;
        public event StartEndDelegate Start, End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        List<TrackEntry> tracks = new List<TrackEntry>();
        List<Spine.Event> events = new List<Spine.Event>();

        public AnimationState(AnimationStateData data) { Data = data; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        Animation Find(string name)
        {
            // An unknown name gives an empty animation of DefaultDuration, so SetAnimation and
            // AddAnimation go on; the Spine runtime throws an ArgumentException instead.
            return Data.SkeletonData.FindAnimation(name) ?? new Animation(name, new List<Timeline>(), DefaultDuration);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = Find(animationName), Loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
                return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null)
                last = last.Next;
            TrackEntry entry = new TrackEntry { Animation = Find(animationName), Loop = loop };
            // Delay is counted from the start of the previous entry; zero or less means after it ends.
            entry.Delay = delay <= 0 ? last.Animation.duration + delay : delay;
            last.Next = entry;
            return entry;
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index)
                tracks.Add(null);
            TrackEntry old = tracks[index];
            tracks[index] = entry;
            if (old != null && !old.Ended && End != null)
                End(this, index);
            if (entry != null && Start != null)
                Start(this, index);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; ++i)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                    continue;
                // Advances by the raw delta; the Spine runtime first scales it by the state's and
                // the entry's timeScale, which this code does not have.
                current.Time += delta;
                if (current.Next != null && current.Time >= current.Next.Delay)
                {
                    current.Next.Time = current.Time - current.Next.Delay;
                    SetCurrent(i, current.Next);
                }
            }
        }

        public void Apply(Skeleton skeleton)
        {
            for (int i = 0; i < tracks.Count; ++i)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                    continue;
                events.Clear();
                current.Animation.Apply(skeleton, current.LastTime, current.Time, current.Loop, events);
                foreach (Spine.Event e in events)
                    if (Event != null) Event(this, i, e);

                float duration = current.Animation.duration;
                if (current.Loop)
                {
                    if (duration > 0 && (int)(current.LastTime / duration) < (int)(current.Time / duration) && Complete != null)
                        Complete(this, i, (int)(current.Time / duration));
                }
                else if (!current.Ended && current.Time >= duration)
                {
                    // A non-looping track reports a loop count of 1 and fires End once it reaches
                    // its duration; the Spine runtime reports (int)(time / duration) and fires End
                    // only when the entry is replaced or the track cleared.
                    current.Ended = true;
                    if (Complete != null) Complete(this, i, 1);
                    if (End != null) End(this, i);
                }
                current.LastTime = current.Time;
            }
        }
    }
}
