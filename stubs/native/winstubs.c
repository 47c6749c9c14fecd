/*
 * Stand-in for Windows/serial-hardware behaviour when the program runs under Mono on Linux.
 * Preload into Mono:  LD_PRELOAD=stubs/native/bin/libwinstubs.so mono Program.exe
 *  - SetThreadExecutionState: stands in for kernel32.dll's call (keeps the flags, returns
 *    the previous ones; the first call returns 0).
 *  - ioctl wrapper: stands in for the modem-control lines of a real serial port. A
 *    pseudo-terminal refuses TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC with ENOTTY, which makes
 *    Mono's SerialPort.Open throw; those refusals are answered from a kept value instead.
 * Build: gcc -shared -fPIC -O2 -o stubs/native/bin/libwinstubs.so stubs/native/winstubs.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static unsigned int execution_state;

unsigned int SetThreadExecutionState(unsigned int flags)
{
    return __atomic_exchange_n(&execution_state, flags, __ATOMIC_SEQ_CST);
}

/* Kept modem-line value; starts as a connected device (DTR, RTS, CTS, DSR, CD up). */
static int modem_lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc, saved_errno = errno;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl) {
        *(void **)&real_ioctl = dlsym(RTLD_NEXT, "ioctl");
        if (!real_ioctl) {
            errno = ENOSYS;
            return -1;
        }
    }
    rc = real_ioctl(fd, request, arg);
    if (rc != -1 || errno != ENOTTY || arg == 0)
        return rc;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        return rc;
    if (!isatty(fd)) { /* only terminals (a pty) get the kept lines */
        errno = ENOTTY;
        return rc;
    }

    switch (request) {
    case TIOCMGET: *(int *)arg = __atomic_load_n(&modem_lines, __ATOMIC_SEQ_CST); break;
    case TIOCMSET: __atomic_store_n(&modem_lines, *(int *)arg, __ATOMIC_SEQ_CST); break;
    case TIOCMBIS: __atomic_or_fetch(&modem_lines, *(int *)arg, __ATOMIC_SEQ_CST); break;
    case TIOCMBIC: __atomic_and_fetch(&modem_lines, ~*(int *)arg, __ATOMIC_SEQ_CST); break;
    }
    errno = saved_errno;
    return 0;
}
