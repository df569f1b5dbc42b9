/*
 * Stand-in for the UART of the HART modem: an LD_PRELOAD library that lets Mono's SerialPort open
 * a pseudo-terminal. A pty has no parity bit and no modem lines, so tcsetattr drops PARENB before
 * the real call, and TIOCMGET / TIOCMSET (DTR, RTS) answer success where the pty refuses them.
 * Build: gcc -shared -fPIC -o ptyserial.so ptyserial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int tcsetattr(int fd, int actions, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    struct termios copy = *t;
    if (!real) real = dlsym(RTLD_NEXT, "tcsetattr");
    copy.c_cflag &= ~(PARENB | PARODD);
    return real(fd, actions, &copy);
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int rc;
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = dlsym(RTLD_NEXT, "ioctl");
    rc = real(fd, request, arg);
    if (rc == -1 && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET) *(int *)arg = 0;
        errno = 0;
        rc = 0;
    }
    return rc;
}
