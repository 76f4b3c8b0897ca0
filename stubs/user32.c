/*
 * Stand-in for Windows' user32, for running TalvaVel on machines without Windows (Mono loads it as
 * libuser32.so from the folder of TalvaVel.dll). It exports only the entry points that Win32API and
 * FloatControl import, and answers as user32 would on a desktop with no native menu windows: the hook
 * is accepted but never called, there are no window classes to name, and the rest does nothing.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <unistd.h>
#include <sys/syscall.h>

static intptr_t last_hook;

intptr_t SetWindowsHookExA(int id_hook, void *proc, intptr_t module, int thread_id)
{
	return ++last_hook;
}

int UnhookWindowsHookEx(intptr_t hook)
{
	return 1;
}

int CallNextHookEx(intptr_t hook, int code, intptr_t wparam, void *lparam)
{
	return 0;
}

int GetWindowThreadProcessId(intptr_t hwnd, int process_id)
{
	return (int) syscall(SYS_gettid);
}

int GetClassNameA(intptr_t hwnd, char *name, int max_count)
{
	if (max_count > 0)
		name[0] = '\0';
	return 0;
}

intptr_t SetWindowLongA(intptr_t hwnd, int index, intptr_t value)
{
	return 0;
}

int CallWindowProcA(intptr_t proc, intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	return 0;
}

intptr_t GetWindowDC(intptr_t hwnd)
{
	return 0;
}

int ReleaseDC(intptr_t hwnd, intptr_t hdc)
{
	return 0;
}

int SetParent(intptr_t child, intptr_t new_parent)
{
	return 0;
}

int ShowWindow(intptr_t hwnd, int cmd_show)
{
	return 0;
}
