/* Stand-in for the device's native helper ScreenCapture.dll: SnapShot writes the X screen into the
 * file in the format that the index names, through ImageMagick's import. The indexes follow the
 * order in which the coredll stand-in lists the formats of registry.seed: BMP, JPG, PNG. */
#include <stdio.h>
#include <sys/wait.h>
#include <unistd.h>

static const char *formats[] = { "bmp", "jpg", "png" };

int SnapShot(const char *file, int format)
{
    char target[4096];
    int status;
    pid_t pid;
    if (format < 0 || format > 2)
        return 0;
    snprintf(target, sizeof target, "%s:%s", formats[format], file);
    pid = fork();
    if (pid == 0) {
        execlp("import", "import", "-silent", "-window", "root", target, (char *)NULL);
        _exit(127);
    }
    return pid > 0 && waitpid(pid, &status, 0) == pid && WIFEXITED(status) && WEXITSTATUS(status) == 0;
}
