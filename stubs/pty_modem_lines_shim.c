/*
 * Stand-in for a real serial cable's modem lines (not part of the program).
 * Loaded with LD_PRELOAD: a pseudo-terminal has no DTR/RTS lines, so the modem-line ioctls
 * (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) fail on it with ENOTTY and Mono's SerialPort.Open()
 * refuses the port. This wrapper lets exactly those failures succeed (TIOCMGET reports no line
 * set); every other call, and every other result, is the real ioctl's.
 * Build: gcc -shared -fPIC -o pty_modem_lines_shim.so pty_modem_lines_shim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}
