/* Stand-in for the native trackpad plugin, not the plugin: the five functions the scripts import
   return the gesture values that the host last set through SetTrackpadValue. */
static float values[4]; /* magnification, pan x, pan y, mouse scroll y */

void StartTrackpadPlugin(void) {}
float GetMagnificationDelta(void) { return values[0]; }
float GetPanDeltaX(void) { return values[1]; }
float GetPanDeltaY(void) { return values[2]; }
float GetMouseScrollDeltaY(void) { return values[3]; }

void SetTrackpadValue(int index, float value) { values[index] = value; }
