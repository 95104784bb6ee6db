/* 代替品 (stand-in): Windows の user32.dll と kernel32.dll のうち Opacy の Magnifier.ShowMb が呼ぶ 5 つの関数。
 * Windows 以外では Opacy.exe.config の dllmap がここへ送る。フックもウィンドウ移動もなく、メッセージボックスは
 * その場所のまま出る。GetCurrentThreadId は呼んだスレッドの ID、SetWindowsHookExA は 0 でないハンドル、ほかは成功を返す。 */
#define _GNU_SOURCE
#include <unistd.h>
#include <sys/syscall.h>

void *GetWindowLongA(void *hWnd, int nIndex)
{
	return (void *)1;
}

int GetCurrentThreadId(void)
{
	return (int)syscall(SYS_gettid);
}

int SetWindowsHookExA(int idHook, void *lpfn, void *hMod, int dwThreadId)
{
	return 1;
}

int SetWindowPos(void *hWnd, void *hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags)
{
	return 1;
}

int UnhookWindowsHookEx(int hhk)
{
	return 1;
}
