/* Stand-in for the map SDK's native plug-in GNaviMapex: it keeps the map's size and gives Unity the render-thread
   callback that draws the map into the active render target. There is no GPU here: the callback draws nothing. */
#include <stdint.h>

static int map_width, map_height;
static int render_events;

void InitMapSize(int w, int h)
{
    map_width = w;
    map_height = h;
}

static void OnRenderEvent(int eventId)
{
    if (eventId == 1 && map_width > 0 && map_height > 0) render_events++;
}

void *GetRenderEventFunc(void)
{
    return (void *)OnRenderEvent;
}
