/*
 * Stand-in for two things of a Windows host that Mono lacks here, preloaded (LD_PRELOAD) into the
 * program: kernel32's CreateFile, which BLESerialPortInfo calls to tell a free dongle from a missing
 * one, and modem-line ioctls on a pty, which Mono's SerialPort.Open issues and a pty refuses.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdint.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

/* Opens the named device ("\\.\" prefix dropped) to see that it is there, and closes it again:
 * -1 (INVALID_HANDLE_VALUE) when it can't be opened, else a handle value that Mono never owns. */
intptr_t CreateFile(const char *name, int access, int share, void *security, int disposition,
                    int flags, void *template_file)
{
    if (strncmp(name, "\\\\.\\", 4) == 0)
        name += 4;
    int fd = open(name, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0)
        return -1;
    close(fd);
    return INT32_MAX;
}

/* Modem-line requests that fail on a pty succeed with no lines set; every other call is passed on. */
int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}
