#!/bin/sh
# Builds the native stand-ins (qsnicola_rt.dll, dllwrapper32.exe, dllwrapper64.exe) with
# Debian's 32-bit mingw (gcc-mingw-w64-i686) into stubs/bin.
set -e
cd "$(dirname "$0")"
CC=i686-w64-mingw32-gcc
mkdir -p bin
# --kill-at: exported as plain create_mmf, without the stdcall @20 suffix
$CC -O2 -Wall -shared -Wl,--kill-at -o bin/qsnicola_rt.dll qsnicola_rt.c
$CC -O2 -Wall -mwindows -o bin/dllwrapper32.exe dllwrapper.c
$CC -O2 -Wall -mwindows -DWRAPPER64 -o bin/dllwrapper64.exe dllwrapper.c
