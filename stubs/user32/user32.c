/*
 * Native stand-in for user32.dll, the Windows user-interface library, which does not exist on
 * Linux. Mono resolves [DllImport("user32")] and [DllImport("user32.dll")] to libuser32.so beside
 * the program (MapView.csproj builds this file into bin/libuser32.so). Only the functions the
 * program imports are here, under the names Mono looks up (it tries the undecorated name first,
 * so no A/W forms are needed; it passes CharSet.Auto and ANSI strings as UTF-8 on Linux):
 *  - RegisterWindowMessage: one message id per distinct name, from 0xC000 upward, as Windows
 *    gives them (the program registers its autoplay message with it);
 *  - LoadCursorFromFile: returns 0 (no cursor files here);
 *  - SendMessage: returns 0 (no Win32 window procedures behind Mono's WinForms handles).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <pthread.h>

#define FIRST_MESSAGE_ID 0xC000u
#define LAST_MESSAGE_ID  0xFFFFu

/* Registered names (UTF-8); the name at index i has the id FIRST_MESSAGE_ID + i. */
static char **registered_names;
static unsigned int registered_count;
static unsigned int registered_capacity;
static pthread_mutex_t registered_lock = PTHREAD_MUTEX_INITIALIZER;

/*
 * The id of the message named lpString, registering the name if it is new. Names are compared
 * without regard to case, as Windows does. 0 for an empty name or when the ids run out.
 */
unsigned int RegisterWindowMessage(const char *lpString)
{
    unsigned int i, id = 0;

    if (lpString == NULL || lpString[0] == '\0')
        return 0;

    pthread_mutex_lock(&registered_lock);
    for (i = 0; i < registered_count; i++) {
        if (strcasecmp(registered_names[i], lpString) == 0) {
            id = FIRST_MESSAGE_ID + i;
            goto done;
        }
    }
    if (FIRST_MESSAGE_ID + registered_count > LAST_MESSAGE_ID)
        goto done;
    if (registered_count == registered_capacity) {
        unsigned int capacity = registered_capacity ? registered_capacity * 2 : 16;
        char **names = realloc(registered_names, capacity * sizeof(char *));
        if (names == NULL)
            goto done;
        registered_names = names;
        registered_capacity = capacity;
    }
    registered_names[registered_count] = strdup(lpString);
    if (registered_names[registered_count] == NULL)
        goto done;
    id = FIRST_MESSAGE_ID + registered_count;
    registered_count++;
done:
    pthread_mutex_unlock(&registered_lock);
    return id;
}

/* No cursor files here: 0 means the cursor was not loaded. */
void *LoadCursorFromFile(const char *lpFileName)
{
    (void)lpFileName;
    return NULL;
}

/* No Win32 window procedure answers: every message gives 0. */
intptr_t SendMessage(void *hWnd, unsigned int Msg, uintptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)Msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
