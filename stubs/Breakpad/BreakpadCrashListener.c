/* Stand-in for Breakpad's native crash listener (libBreakpadCrashListener): setupCrashListener installs nothing, so no minidump is ever written. */
void setupCrashListener(void *jniEnv, void *obj, void *path)
{
    (void)jniEnv;
    (void)obj;
    (void)path;
}
