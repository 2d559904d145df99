/* Stand-in for what Mono's SerialPort lacks on this machine, loaded with LD_PRELOAD into the program.
   1. A pseudo-terminal has no modem lines, so SerialPort.Open fails there ("Inappropriate ioctl for
      device"): where the real ioctl refuses TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC, this one
      answers with success (no line set), so the port opens.
   2. Mono's ReadExisting asks FIONREAD how much is waiting, then polls before reading that much, so
      with nothing waiting it times out where .NET's returns "": after FIONREAD answers 0, the next
      poll of that descriptor answers at once, and the read of 0 bytes gives "".
   Reads and writes are otherwise untouched. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <poll.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static char nothing_waiting[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argument;
    int result;

    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == 0)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argument);
    if (result != 0 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        result = 0;
    }
    if (result == 0 && request == FIONREAD && fd >= 0 && fd < 1024)
        nothing_waiting[fd] = *(int *)argument == 0;
    return result;
}

int poll(struct pollfd *fds, nfds_t nfds, int timeout)
{
    static int (*real_poll)(struct pollfd *, nfds_t, int);

    if (real_poll == 0)
        real_poll = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
    if (nfds == 1 && fds[0].fd >= 0 && fds[0].fd < 1024 && nothing_waiting[fds[0].fd])
    {
        nothing_waiting[fds[0].fd] = 0;
        fds[0].revents = fds[0].events & POLLIN;
        return 1;
    }
    return real_poll(fds, nfds, timeout);
}
