/*
 * Stand-in for the user32.dll functions that the program imports, which these machines lack.
 * Built into libuser32.so, which Mono loads for DllImport("user32.dll"). Buttons and keys are read
 * from the X display; WindowFromPoint asks the UI Automation stand-in through a callback.
 */
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>

typedef struct { int x, y; } POINT;
typedef intptr_t (*WindowFromPointCallback)(int x, int y);

static WindowFromPointCallback window_from_point;
static Display *display;

/* Registered by the UI Automation stand-in when it is created. */
void SetWindowFromPointCallback(WindowFromPointCallback callback)
{
	window_from_point = callback;
}

intptr_t WindowFromPoint(POINT point)
{
	return window_from_point ? window_from_point(point.x, point.y) : 0;
}

static int connected(void)
{
	return display || (display = XOpenDisplay(NULL));
}

static unsigned int pointer_mask(void)
{
	Window root, child;
	int root_x, root_y, x, y;
	unsigned int mask = 0;
	XQueryPointer(display, DefaultRootWindow(display), &root, &child, &root_x, &root_y, &x, &y, &mask);
	return mask;
}

static KeySym keysym_of(int vk)
{
	static const struct { int vk; KeySym sym; } table[] = {
		{0x08, XK_BackSpace}, {0x09, XK_Tab}, {0x0D, XK_Return}, {0x14, XK_Caps_Lock}, {0x1B, XK_Escape},
		{0x20, XK_space}, {0x21, XK_Prior}, {0x22, XK_Next}, {0x23, XK_End}, {0x24, XK_Home},
		{0x25, XK_Left}, {0x26, XK_Up}, {0x27, XK_Right}, {0x28, XK_Down}, {0x2D, XK_Insert}, {0x2E, XK_Delete},
		{0x6A, XK_KP_Multiply}, {0x6B, XK_KP_Add}, {0x6D, XK_KP_Subtract}, {0x6E, XK_KP_Decimal}, {0x6F, XK_KP_Divide},
		{0xA0, XK_Shift_L}, {0xA1, XK_Shift_R}, {0xA2, XK_Control_L}, {0xA3, XK_Control_R}, {0xA4, XK_Alt_L}, {0xA5, XK_Alt_R},
		{0xBA, XK_semicolon}, {0xBB, XK_equal}, {0xBC, XK_comma}, {0xBD, XK_minus}, {0xBE, XK_period}, {0xBF, XK_slash},
		{0xC0, XK_grave}, {0xDB, XK_bracketleft}, {0xDC, XK_backslash}, {0xDD, XK_bracketright}, {0xDE, XK_apostrophe},
	};
	if (vk >= 'A' && vk <= 'Z')
		return XK_a + vk - 'A';
	if (vk >= '0' && vk <= '9')
		return XK_0 + vk - '0';
	if (vk >= 0x60 && vk <= 0x69)
		return XK_KP_0 + vk - 0x60;
	if (vk >= 0x70 && vk <= 0x7B)
		return XK_F1 + vk - 0x70;
	for (unsigned i = 0; i < sizeof table / sizeof table[0]; i++)
		if (table[i].vk == vk)
			return table[i].sym;
	return NoSymbol;
}

/* The high bit is set while the button or key is down. */
short GetAsyncKeyState(int vk)
{
	unsigned int button = 0;
	if (!connected())
		return 0;
	switch (vk) {
	case 0x01: button = Button1Mask; break;
	case 0x02: button = Button3Mask; break;
	case 0x04: button = Button2Mask; break;
	case 0x10: button = ShiftMask; break;
	case 0x11: button = ControlMask; break;
	case 0x12: button = Mod1Mask; break;
	}
	if (button)
		return (pointer_mask() & button) ? (short)0x8000 : 0;
	KeySym sym = keysym_of(vk);
	KeyCode code = sym == NoSymbol ? 0 : XKeysymToKeycode(display, sym);
	if (!code)
		return 0;
	char keys[32];
	XQueryKeymap(display, keys);
	return (keys[code / 8] >> (code % 8)) & 1 ? (short)0x8000 : 0;
}

/* Only Caps Lock is asked for: the low bit is its toggle. */
short GetKeyState(int vk)
{
	return connected() && vk == 0x14 && (pointer_mask() & LockMask) ? 1 : 0;
}
