/*
 * Contract for applying animation between two times, collecting events, weighted by alpha.
 */
using System.Collections.Generic;

namespace Spine
{
    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
    }
}
