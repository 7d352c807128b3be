/* Stand-in for the named-pipe server functions of kernel32 (CreateNamedPipe, ConnectNamedPipe, DisconnectNamedPipe)
 * that the search tray program (part 041, IPCServer) calls, for code run under Mono on Linux, where the system has no
 * named pipes. A pipe name \\.\pipe\NAME is a Unix-domain stream socket pipe.NAME in the user's runtime folder
 * ($XDG_RUNTIME_DIR, the place for a user's sockets; /tmp when it is unset), each '\' or '/' of NAME turned into '.'
 * (\\.\pipe\WESPipe\joe is /tmp/pipe.WESPipe.joe): a client connects to that path. All instances of one name share the
 * socket's listener; the last process to create a name takes it.
 * Mono reads and writes only handles it opened itself, so each instance's handle is a file Mono opens (/dev/null,
 * read-write, through its MonoIO.Open); ConnectNamedPipe waits for a client and puts the connection in that handle's
 * place (dup2), so the caller's reads and writes on the handle reach the client. DisconnectNamedPipe ends an instance's
 * connection, or, on an instance still waiting, closes the name (a waiting ConnectNamedPipe then fails).
 * Names cross as UTF-8 (Mono's marshalling of CharSet.Ansi); failures set errno for Marshal.GetLastWin32Error. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

#define MAX_NAMES 64
#define MAX_HANDLES 4096

typedef struct {
    char path[sizeof(((struct sockaddr_un *)0)->sun_path)];
    int fd;      /* listening socket, -1 when the slot is free */
    int closed;  /* set by DisconnectNamedPipe: the waiter closes fd */
} listener;

/* what each instance handle (a file descriptor) is: waiting on a listener, or connected */
enum { NONE, WAITING, CONNECTED };
typedef struct {
    int state;
    listener *l;
} instance;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static listener listeners[MAX_NAMES];
static instance instances[MAX_HANDLES];

/* \\.\pipe\NAME -> $XDG_RUNTIME_DIR/pipe.NAME (/tmp/pipe.NAME); 0 when the name is no pipe name or too long */
static int socket_path(const char *name, char *path, size_t size)
{
    static const char prefix[] = "\\\\.\\pipe\\";
    const char *dir = getenv("XDG_RUNTIME_DIR");
    size_t n = sizeof(prefix) - 1, i, o;
    if (!name || strncasecmp(name, prefix, n) != 0 || !name[n]) return 0;
    if (!dir || dir[0] != '/') dir = "/tmp";
    o = (size_t)snprintf(path, size, "%s/pipe.", dir);
    if (o >= size) return 0;
    for (i = n; name[i]; i++) {
        if (o + 1 >= size) return 0;
        path[o++] = (name[i] == '\\' || name[i] == '/') ? '.' : name[i];
    }
    path[o] = 0;
    return 1;
}

static intptr_t mono_open_file_unsafe(const char *file);

/* A file opened by Mono's own MonoIO.Open (so Mono's FileStream accepts the handle); -1 on failure. A P/Invoke runs
 * in a GC-safe region, where the runtime may not be called, so the calls run in a GC-unsafe region of their own. */
static intptr_t mono_open_file(const char *file)
{
    void *(*enter_unsafe)(void **) = dlsym(RTLD_DEFAULT, "mono_threads_enter_gc_unsafe_region");
    void (*exit_unsafe)(void *, void **) = dlsym(RTLD_DEFAULT, "mono_threads_exit_gc_unsafe_region");
    void *stackdata, *cookie;
    intptr_t h;

    if (!enter_unsafe || !exit_unsafe) { errno = ENOSYS; return -1; }
    cookie = enter_unsafe(&stackdata);
    h = mono_open_file_unsafe(file);
    exit_unsafe(cookie, &stackdata);
    return h;
}

static intptr_t mono_open_file_unsafe(const char *file)
{
    void *(*domain_get)(void) = dlsym(RTLD_DEFAULT, "mono_domain_get");
    void *(*get_corlib)(void) = dlsym(RTLD_DEFAULT, "mono_get_corlib");
    void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    void *(*desc_new)(const char *, int) = dlsym(RTLD_DEFAULT, "mono_method_desc_new");
    void *(*desc_search)(void *, void *) = dlsym(RTLD_DEFAULT, "mono_method_desc_search_in_class");
    void (*desc_free)(void *) = dlsym(RTLD_DEFAULT, "mono_method_desc_free");
    void *(*string_new)(void *, const char *) = dlsym(RTLD_DEFAULT, "mono_string_new");
    void *(*invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    void *(*unbox)(void *) = dlsym(RTLD_DEFAULT, "mono_object_unbox");
    static void *open_method;
    int32_t mode = 3 /* FileMode.Open */, access = 3 /* ReadWrite */, share = 3 /* ReadWrite */, options = 0, error = 0;
    void *args[6], *exc = NULL, *result;

    if (!domain_get || !get_corlib || !class_from_name || !desc_new || !desc_search || !desc_free || !string_new ||
        !invoke || !unbox) {
        errno = ENOSYS;
        return -1;
    }
    if (!open_method) {
        void *cls = class_from_name(get_corlib(), "System.IO", "MonoIO");
        void *desc = desc_new("System.IO.MonoIO:Open(string,System.IO.FileMode,System.IO.FileAccess,"
                              "System.IO.FileShare,System.IO.FileOptions,System.IO.MonoIOError&)", 1);
        open_method = cls && desc ? desc_search(desc, cls) : NULL;
        if (desc) desc_free(desc);
        if (!open_method) { errno = ENOSYS; return -1; }
    }
    args[0] = string_new(domain_get(), file);
    args[1] = &mode; args[2] = &access; args[3] = &share; args[4] = &options; args[5] = &error;
    result = invoke(open_method, NULL, args, &exc);
    if (exc || !result || error != 0) { errno = EIO; return -1; }
    return *(intptr_t *)unbox(result);
}

intptr_t CreateNamedPipe(const char *name, uint32_t open_mode, uint32_t pipe_mode, uint32_t max_instances,
                         uint32_t out_size, uint32_t in_size, uint32_t timeout, void *security)
{
    char path[sizeof(((struct sockaddr_un *)0)->sun_path)];
    listener *l = NULL;
    intptr_t h;
    int i;
    (void)open_mode; (void)pipe_mode; (void)max_instances; (void)out_size; (void)in_size; (void)timeout; (void)security;

    if (!socket_path(name, path, sizeof(path))) { errno = EINVAL; return -1; }

    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_NAMES; i++)
        if (listeners[i].fd > 0 && !listeners[i].closed && strcmp(listeners[i].path, path) == 0) l = &listeners[i];
    if (!l) {
        struct sockaddr_un addr;
        int fd;
        for (i = 0; i < MAX_NAMES && !l; i++)
            if (listeners[i].fd <= 0) l = &listeners[i];
        if (!l) { pthread_mutex_unlock(&lock); errno = EMFILE; return -1; }
        memset(&addr, 0, sizeof(addr));
        addr.sun_family = AF_UNIX;
        strcpy(addr.sun_path, path);
        fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
        if (fd < 0) { pthread_mutex_unlock(&lock); return -1; }
        unlink(path);
        if (bind(fd, (struct sockaddr *)&addr, sizeof(addr)) < 0 || listen(fd, 16) < 0) {
            int e = errno;
            close(fd);
            pthread_mutex_unlock(&lock);
            errno = e;
            return -1;
        }
        strcpy(l->path, path);
        l->fd = fd;
        l->closed = 0;
    }
    pthread_mutex_unlock(&lock);

    h = mono_open_file("/dev/null");
    if (h < 0) return -1;
    if (h >= MAX_HANDLES) { close((int)h); errno = EMFILE; return -1; }

    pthread_mutex_lock(&lock);
    instances[h].state = WAITING;
    instances[h].l = l;
    pthread_mutex_unlock(&lock);
    return h;
}

int ConnectNamedPipe(intptr_t h, void *overlapped)
{
    listener *l;
    int fd, conn;
    (void)overlapped;

    pthread_mutex_lock(&lock);
    if (h < 0 || h >= MAX_HANDLES || instances[h].state != WAITING) {
        pthread_mutex_unlock(&lock);
        errno = EBADF;
        return 0;
    }
    l = instances[h].l;
    fd = l->fd;
    pthread_mutex_unlock(&lock);

    do conn = accept(fd, NULL, NULL);
    while (conn < 0 && errno == EINTR);

    pthread_mutex_lock(&lock);
    if (conn < 0 || l->closed) {
        int e = conn < 0 ? errno : EPIPE;
        if (conn >= 0) close(conn);
        if (l->closed && l->fd == fd) { close(fd); l->fd = -1; l->closed = 0; }
        instances[h].state = NONE;
        pthread_mutex_unlock(&lock);
        errno = e;
        return 0;
    }
    dup2(conn, (int)h);
    close(conn);
    instances[h].state = CONNECTED;
    instances[h].l = NULL;
    pthread_mutex_unlock(&lock);
    return 1;
}

int DisconnectNamedPipe(intptr_t h)
{
    int ok = 1;
    pthread_mutex_lock(&lock);
    if (h < 0 || h >= MAX_HANDLES || instances[h].state == NONE) {
        ok = 0;
        errno = EBADF;
    } else if (instances[h].state == CONNECTED) {
        shutdown((int)h, SHUT_RDWR);
        instances[h].state = NONE;
    } else {
        listener *l = instances[h].l;
        if (!l->closed) {
            l->closed = 1;
            unlink(l->path);
            shutdown(l->fd, SHUT_RDWR);
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
